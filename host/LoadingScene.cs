/*
 * The "Loading" scene: the loading screen and the managers that live through every scene.
 */
using UnityEngine;

public static class LoadingScene
{
	public static void Build()
	{
	}
}
