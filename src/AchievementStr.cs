/*
 * Serializable data for one achievement, filled in the inspector. SetStrings completes it at load
 * by building a localized title and description from the type. ToString(string) then returns one
 * of the three stored strings by name.
 */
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
	
	/// <summary>
	/// Replaces the placeholders %1s and %2s in the translated text with the goal, a mode name or a
	/// target insect name, and turns semicolons into spaces. For Level, mode value 0 looks up
	/// res_mode1, because the key is offset by one.
	/// </summary>
	public void SetStrings()
	{
		this.title = TextManager.translate["res_Achievement"+type.ToString()];
		this.desc = TextManager.translate["res_Achievement"+type.ToString()+"_desc"];
		string newDesc = this.desc;
		string newTitle = this.title;
		string shortDesc = this.desc;
		if(type.Equals(achieveEnums.eAchievType.Level))
		{
			newTitle = newTitle.Replace("%2s", goal.ToString());
			newDesc = newDesc.Replace("%1s", goal.ToString());
			newTitle = newTitle.Replace("%1s", TextManager.translate["res_mode"+((int)mode+1).ToString()]);
			newDesc = newDesc.Replace("%2s", TextManager.translate["res_mode"+((int)mode+1).ToString()]);
		}
		// Covers every other type. For Level, these calls find no placeholder left to replace.
		newTitle = newTitle.Replace("%1s", goal.ToString());
		newDesc = newDesc.Replace("%1s", goal.ToString());
		// Kill achievements aimed at a single insect type discard the generic text. They rebuild
		// it from the Level title template and the Kill2 description, with the insect name
		// lowercased.
		if(type.Equals(achieveEnums.eAchievType.Kill) && target != GlobalEnums.eInsectType.All)
		{
			newTitle = TextManager.translate["res_AchievementLevel"];
			newTitle = newTitle.Replace("%1s", TextManager.translate["res_"+target.ToString()].ToLower());
			newTitle = newTitle.Replace("%2s", goal.ToString());
			newDesc = TextManager.translate["res_AchievementKill2_desc"];
			newDesc = newDesc.Replace("%1s", goal.ToString());
			newDesc = newDesc.Replace("%2s", TextManager.translate["res_"+target.ToString()].ToLower());
		}
		this.title = newTitle.Replace(";", " ");
		this.desc = newDesc.Replace(";", " ");
		// short_desc keeps the raw translated description, taken before any placeholder
		// replacement.
		this.short_desc = shortDesc;
	}
	
	/// <summary>
	/// Any key other than the three known names returns an empty string.
	/// </summary>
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
