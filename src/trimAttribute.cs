/*
 * Marks a string field written as [trim]: an identifier typed into the Inspector, where a custom
 * drawer strips the spaces round it. The attribute carries no data and does nothing in play.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public class trimAttribute : PropertyAttribute {
}
