/*
 * The scenes the host builds, registered by name so that Application.LoadLevel reaches them.
 * Each scene class builds its objects in Load() (the helpers they share are in the class Build).
 */
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Loading", LoadingScene.Load);
		Engine.RegisterScene("Home", HomeScene.Load);
		Engine.RegisterScene("Game", GameScene.Load);
	}
}
