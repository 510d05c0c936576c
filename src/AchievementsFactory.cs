/*
 * Keeps the one persistent registry of achievements. On Awake it indexes the inspector list by ID
 * and by Kill target, builds each entry's strings, counts entries per type, then may roll a new
 * daily quest. Other scripts reach it through I, which falls back to finding the scene instance.
 * The pickers return fixed-size ID arrays padded with -1 for menus and insect pages. SetDailyQuest
 * writes the chosen quest and its coin reward into Globals.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using AndroidPlugin;

public class AchievementsFactory : MonoBehaviour 
{

	public List<Achievementstr> igAchievements;
	public List<int> idList;
	public Dictionary<int, Achievementstr> idMap;
	public Dictionary<string, List<Achievementstr>> insectMap;
	public int currentIndex;

	public Achievementstr daily;

	public int killCount;
	public int surviveCount;
	public int levelCount;
	public int voidTapCount;

	private static AchievementsFactory _I;
	void Awake()
	{
		// A second instance destroys itself and its GameObject before building anything, so only
		// the first instance holds the maps.
		if(_I != null && _I != this)
		{
			Destroy(this);
			Destroy(this.gameObject);
			return;
		}
		else
		{
			_I = this;
			DontDestroyOnLoad(this);
		}
		this.idMap = new Dictionary<int, Achievementstr>();
		insectMap = new Dictionary<string, List<Achievementstr>>();

		foreach(Achievementstr achievement in igAchievements)
		{
			// Dictionary.Add throws on a repeated ID, so IDs in igAchievements must be unique.
			idMap.Add(achievement.ID, achievement);
			achievement.SetStrings();
			switch(achievement.type)
			{
			case achieveEnums.eAchievType.Kill:
				killCount++;
				break;
			case achieveEnums.eAchievType.Survive:
				surviveCount++;
				break;
			case achieveEnums.eAchievType.Level:
				levelCount++;
				break;
			case achieveEnums.eAchievType.VoidTap:
				voidTapCount++;
				break;
			default:
				break;
			}
			// insectMap groups Kill achievements by the target enum's name, the same key
			// GetAchievementsInsect looks up.
			if(achievement.type == achieveEnums.eAchievType.Kill)
			{
				if(!insectMap.ContainsKey(achievement.target.ToString()))
				{
					List<Achievementstr> targetAchievements = new List<Achievementstr>();
					targetAchievements.Add(achievement);
					insectMap.Add(achievement.target.ToString(), targetAchievements);
				}
				else
				{
					insectMap[achievement.target.ToString()].Add(achievement);
				}
			}
		}

		SetDailyQuest();
	}

	public static AchievementsFactory I
	{
		get
		{
			if(_I == null)
			{
				_I = FindObjectOfType<AchievementsFactory>();
				DontDestroyOnLoad(_I);
			}
			return _I;
		}
	}

	/// <summary>
	/// Unused slots stay -1. With a specific mode, if fewer than qt unfinished matches exist, they
	/// fill the front and the remaining slots are drawn from unfinished mode-All achievements. E.g.
	/// qt 3 with one match gives [match, random, random], or [match, -1, -1] when no mode-All
	/// candidate remains.
	/// </summary>
	public int[] GetAchievementsMenu(int qt, GlobalEnums.eGameMode mode = GlobalEnums.eGameMode.All)
	{
		int[] ids = new int[qt];
		int nbDone = 0;
		int index;
		List<Achievementstr> candidates = new List<Achievementstr>();
		for(int i = 0; i < qt; i++)
		{
			ids[i] = -1;
		}
		if(mode == GlobalEnums.eGameMode.All)
		{
			foreach(Achievementstr a in igAchievements)
			{
				if(!Globals.Instance.finished_achievements[a.ID.ToString()] && a.inGame)
				{
					candidates.Add(a);
				}
			}
		}
		else
		{
			foreach(Achievementstr a in igAchievements)
			{
				if((a.mode == mode) && !Globals.Instance.finished_achievements[a.ID.ToString()] && a.inGame)
				{
					candidates.Add(a);
				}
			}
			if(candidates.Count < qt)
			{
				for(int i = 0; i < candidates.Count; i++)
				{
					ids[i] = candidates[i].ID;
				}
				nbDone = candidates.Count;
				candidates.Clear();
				foreach(Achievementstr a in igAchievements)
				{
					if(!Globals.Instance.finished_achievements[a.ID.ToString()] && a.inGame && a.mode == GlobalEnums.eGameMode.All)
					{
						candidates.Add(a);
					}
				}
			}
		}
		if(candidates.Count == 0)
		{
			return ids;
		}
		// Each pick is removed from the list, so no ID repeats, and the loop stops early when
		// candidates run out.
		for(int i = nbDone; i < qt && candidates.Count > 0; i++)
		{
			index = UnityEngine.Random.Range(0, candidates.Count);
			ids[i] = candidates[index].ID;
			candidates.RemoveAt(index);
		}
		return ids;
	}

	/// <summary>
	/// Takes the first qt Kill achievements for the type in list order, finished or not; pattern is
	/// not read.
	/// </summary>
	public int[] GetAchievementsInsect(int qt, GlobalEnums.eInsectType type, int pattern)
	{
		int[] ids = new int[qt];
		List<Achievementstr> candidates = new List<Achievementstr>();
		for(int i = 0; i < qt; i++)
		{
			ids[i] = -1;
		}
		if(insectMap.ContainsKey(type.ToString()))
		{
			foreach(Achievementstr a in insectMap[type.ToString()])
			{
					if(!candidates.Contains(a))
					{
						candidates.Add(a);
					}
			}
		}
		for(int i = 0; i < candidates.Count && i < qt; i++)
		{
			ids[i] = candidates[i].ID;
		}
		return ids;
	}
	
	/// <summary>
	/// Expects candidates to hold at least qt entries, and removes each pick from the caller's
	/// list.
	/// </summary>
	private int[] BuildAchievArray(int qt, List<Achievementstr> candidates)
	{
		int[] ids = new int[qt];
		int index;
		for(int i = 0; i < qt; i++)
		{
			index = UnityEngine.Random.Range(0, candidates.Count);
			ids[i] = candidates[index].ID;
			candidates.RemoveAt(index);
		}
		return (ids);
	}

	/// <summary>
	/// Does nothing until the current quest is collected, so an uncollected quest carries over to
	/// later days.
	/// </summary>
	public void SetDailyQuest()
	{
		if(Globals.Instance.dq_collected.val == false)
		{
			return;
		}
		System.DateTime now = System.DateTime.Now;
		System.DateTime last = Globals.Instance.dq_lastDone.val;
		System.TimeSpan diff = now-last;
		// A new quest is due once more than a day has passed or the calendar date has changed.
		// E.g. a quest collected at 23:00 is replaced after midnight.
		if(diff > new System.TimeSpan(1,0,0,0) || now.Date > last.Date)
		{
			List<Achievementstr> candidates = new List<Achievementstr>();
			int index;
			foreach(Achievementstr a in igAchievements)
			{
				// Only achievements that are already finished are candidates. With none, the old
				// quest stays marked collected.
				if(a.CanBeDaily && a.inGame && Globals.Instance.finished_achievements[a.ID.ToString()])
				{
					candidates.Add(a);
				}
			}
			if(candidates.Count == 0)
			{
				return;
			}
			index = UnityEngine.Random.Range(0, candidates.Count);
			Globals.Instance.dq_id.val = candidates[index].ID;
			Globals.Instance.dq_previous.val = Globals.Instance.dq_id.val;
			// Insect-reward quests pay 50, 100 or 150 coins at random; Range(0,3) never returns 3.
			if(idMap[Globals.Instance.dq_id.val].reward == achieveEnums.eRewardType.Insect)
			{
				int[] coinChoices = new int[]{50, 100, 150};
				Globals.Instance.dq_coins.val = coinChoices[UnityEngine.Random.Range(0,3)];
			}
			else
			{
				Globals.Instance.dq_coins.val = idMap[Globals.Instance.dq_id.val].coinsQT;
			}
			// The new quest starts collected false, done false and with zero progress.
			Globals.Instance.dq_collected.val = false;
			Globals.Instance.dq_done.val = false;
			Globals.Instance.dq_progress.val = 0;
		}
	}
}
