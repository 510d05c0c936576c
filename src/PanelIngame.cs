/*
 * Declares a serializable insect reward made of a kind and a pattern number. It also holds option
 * sets for what a GUI move affects, alignment and move targets, animation phases and easing
 * curves.
 */
using System;
using GlobalEnums;
using UnityEngine;

/// <summary>
/// Serializable lets Unity save this struct in fields of components and show it in the inspector.
/// </summary>
[Serializable]
public struct InsectReward
{
	public eInsectType type;
	public int pattern;
}

public enum eGUIMove
{
	Self,
	Children,
	SelfAndChildren
}

public enum eAlignment
{
	Current,
	TopLeft,
	TopCenter,
	TopRight,
	LeftCenter,
	Center,
	RightCenter,
	BottomLeft,
	BottomCenter,
	BottomRight
}

public enum ePosMove
{
	ParentPosition,
	LocalPosition,
	UpperScreenEdge,
	LeftScreenEdge,
	RightScreenEdge,
	BottomScreenEdge,

	/// <summary>
	/// The nine values from here to BottomRight name the anchors of a three-by-three grid.
	/// </summary>
	UpperLeft,
	UpperCenter,
	UpperRight,
	MiddleLeft,
	MiddleCenter,
	MiddleRight,
	BottomLeft,
	BottomCenter,
	BottomRight,
	SelfPosition
}

public enum eAnimationMode
{
	None,

	In,
	Idle,
	Out,
	All
}

public enum eEaseType
{
	InQuad,
	OutQuad,
	InOutQuad,

	InCubic,
	OutCubic,
	InOutCubic,

	InQuart,
	OutQuart,
	InOutQuart,

	InQuint,
	OutQuint,
	InOutQuint,

	InSine,
	OutSine,
	InOutSine,

	InExpo,
	OutExpo,
	InOutExpo,

	InCirc,
	OutCirc,
	InOutCirc,

	linear,
	spring,

	InBounce,
	OutBounce,
	InOutBounce,

	InBack,
	OutBack,
	InOutBack,

	InElastic,
	OutElastic,
	InOutElastic
}
