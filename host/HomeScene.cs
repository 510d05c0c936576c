/*
 * The "Home" scene: the menus.
 */
using UnityEngine;

public static class HomeScene
{
	public static void Build()
	{
	}
}
