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
					int num = 0;
					foreach (int num2 in this.repartitions)
					{
						num += num2;
					}
					int num3 = UnityEngine.Random.Range(0, num);
					for (int i = 0; i < this.ngroups; i++)
					{
						if (num3 < this.repartitions[i])
						{
							this.group_ = i + 1;
							break;
						}
						num3 -= this.repartitions[i];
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
