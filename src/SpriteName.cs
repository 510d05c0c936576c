/*
 * The name of a sprite, as the screens and buttons of GameFlowManager name their images.
 */
using System;

[Serializable]
public class SpriteName {
	public string name;
}
