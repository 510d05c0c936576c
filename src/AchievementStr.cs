using UnityEngine;

[System.Serializable]
public class Achievementstr 
{
	public bool todelete;
	public int ID;
	
	public bool GameCenter;
	public bool CanBeDaily;
	public bool inGame;
	
	public bool done;
	public bool incremental;
	
	public string AndroidID;
	public string IosID;
	
	public string desc;
	public string short_desc;
	public string title;
	
	public achieveEnums.eAchievType type;
	public int goal;
	public GlobalEnums.eGameMode mode;
	public GlobalEnums.eEnvironnement place;

	[Header("Insect Killer")]
	public GlobalEnums.eInsectType target;
	public int pattern;
	public bool night;
	
	[Header("Rewards")]
	public achieveEnums.eRewardType reward;
	public int coinsQT;
	public InsectReward insectRW;
	
	public void SetStrings()
	{
		this.title = TextManager.translate["res_Achievement"+type.ToString()];
		this.desc = TextManager.translate["res_Achievement"+type.ToString()+"_desc"];
		string d = this.desc;
		string t = this.title;
		string sd = this.desc;
		if(type.Equals(achieveEnums.eAchievType.Level))
		{
			t = t.Replace("%2s", goal.ToString());
			d = d.Replace("%1s", goal.ToString());
			t = t.Replace("%1s", TextManager.translate["res_mode"+((int)mode+1).ToString()]);
			d = d.Replace("%2s", TextManager.translate["res_mode"+((int)mode+1).ToString()]);
		}
		t = t.Replace("%1s", goal.ToString());
		d = d.Replace("%1s", goal.ToString());
		if(type.Equals(achieveEnums.eAchievType.Kill) && target != GlobalEnums.eInsectType.All)
		{
			t = TextManager.translate["res_AchievementLevel"];
			t = t.Replace("%1s", TextManager.translate["res_"+target.ToString()].ToLower());
			t = t.Replace("%2s", goal.ToString());
			d = TextManager.translate["res_AchievementKill2_desc"];
			d = d.Replace("%1s", goal.ToString());
			d = d.Replace("%2s", TextManager.translate["res_"+target.ToString()].ToLower());
		}
		this.title = t.Replace(";", " ");
		this.desc = d.Replace(";", " ");
		this.short_desc = sd;
	}
	
	public string ToString(string wanted)
	{
		if(wanted.Equals("title"))
		{
			return this.title;
		}
		else if(wanted.Equals("desc"))
		{
			return this.desc;
		}
		else if(wanted.Equals("short_desc"))
		{
			return this.short_desc;
		}
		return string.Empty;
	}
}
