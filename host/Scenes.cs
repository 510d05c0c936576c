/*
 * The scenes the host builds, registered by name so that Application.LoadLevel reaches them.
 */
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Loading", LoadingScene.Build);
		Engine.RegisterScene("Home", HomeScene.Build);
		Engine.RegisterScene("Game", GameScene.Build);
	}
}
