/*
 * The insect index and achievements page (IndexScript), held by Home ("Index") and Game ("IndexUI").
 */
using UnityEngine;

public static class IndexBuilder
{
	public static IndexScript Build(string name, Transform parent)
	{
		return global::Build.Obj(name, parent).AddComponent<IndexScript>();
	}
}
