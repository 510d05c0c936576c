/*
 * The "Game" scene: the field, the insects, the bonuses and the in-game screens.
 */
using UnityEngine;

public static class GameScene
{
	public static void Build()
	{
	}
}
