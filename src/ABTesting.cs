/*
 * Picks a weighted random A/B group once, stores it in PlayerPrefs so later sessions reuse it, and
 * reports group and version to tracking at Awake.
 */
using System;
using UnityEngine;

public class ABTesting : MonoBehaviour
{
	public int ngroups;

	public int[] repartitions;

	private int group_;

	public string version;

	public int group
	{
		get
		{
			if (this.group_ == 0)
			{
				this.group_ = PlayerPrefs.GetInt("abtesting_group");
				if (this.group_ == 0)
				{
					int total = 0;
					foreach (int share in this.repartitions)
					{
						total += share;
					}
					// With shares 50,30,20, roll 60 skips group 1, leaves 10 and lands in group 2;
					// groups are 1-based, so 0 means unset.
					int roll = UnityEngine.Random.Range(0, total);
					for (int i = 0; i < this.ngroups; i++)
					{
						if (roll < this.repartitions[i])
						{
							this.group_ = i + 1;
							break;
						}
						roll -= this.repartitions[i];
					}
					PlayerPrefs.SetInt("abtesting_group", this.group_);
					PlayerPrefs.Save();
				}
			}
			return this.group_;
		}
	}

	private void Awake()
	{
		PluginScript.Instance.track(string.Concat(new object[]
		{
			"ABTesting/group",
			this.group,
			"/version",
			this.version
		}));
	}
}
