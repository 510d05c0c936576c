/*
 * Runs a survival mode where insects build up against a cap of 30: each spawn raises insectsCount,
 * each non-nice crush lowers it, and Gameloop reports Lost once the count reaches the cap.
 * Gameloop, polled each frame, raises the level every stepLevel seconds, and NextLevel recomputes
 * spawn intervals and per-type weights for that level. In Mix mode, the level step instead clears
 * the field and returns NextLevel. Score is time-based and overwritten each Update, and rapid
 * misses can spawn shadow insects that also count against the cap.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/* Invasion mode */
public class Invasion : GameMode
{
	/// <summary>
	/// Set to 30 by NewGame; it is the loss threshold and the gauge's full value.
	/// </summary>
	private int maxInsects;
	private int insectsCount;
	private int nextLevel;

	/// <summary>
	/// Counts punished quick misses; it resets after 2 s without a miss or whenever a shadow beetle
	/// spawns.
	/// </summary>
	private int miss_count;
	private int spawnedInsect;

	private int startscore;
	private float startTime;
	private float lastLevelChange;
	/// <summary>
	/// Seconds per level, assigned only by the four-argument overload; the three-argument override
	/// leaves it unchanged.
	/// </summary>
	private float stepLevel;
	/// <summary>
	/// Seconds since the last miss, grown in Update and zeroed by each miss in SetScore.
	/// </summary>
	private float last_miss;

	/// <summary>
	/// Cleared on every level change; while true, SpawnInsect rerolls any gold beetle pick.
	/// </summary>
	private bool golden_spawned;

	public Text scoreLabel;

	public Image percentageBar;
	public Image percentageBar2;
	public Image bg;

	public override void Set()
	{
		base.Set();

		//Get UI
		scoreLabel.enabled = true;

		percentageBar.enabled = true;
		percentageBar2.enabled = true;
	}

	public override void LoadLevelParametrics(int wave, float minFreq, float maxFreq)
	{
		base.LoadLevelParametrics(wave, minFreq, maxFreq);

		minSpawnFreq = minFreq;
		maxSpawnFreq = maxFreq;
	}

	public void LoadLevelParametrics(int wave, float minFreq, float maxFreq, float scLevel)
	{
		base.LoadLevelParametrics(wave, minFreq, maxFreq);

		stepLevel = scLevel; //n seconds step for levels

		minSpawnFreq = minFreq;
		maxSpawnFreq = maxFreq;
	}

	public override void NewGame(int _s = 0)
	{
		// The level must already be set by LoadLevelParametrics, because the NextLevel call at the
		// end computes rates and intervals from it.
		base.NewGame(_s);

		startscore = _s;
		insectsCount = 0;
		maxInsects = 30;

		lastSpawn = 0f;
		// With both at 0, the first unpaused Gameloop spawns at once.
		nextSpawn = 0f;

		miss_count = 0;

		startTime = Time.timeSinceLevelLoad;
		lastLevelChange = Time.timeSinceLevelLoad;

		NextLevel();
	}

	public override GlobalEnums.eGameState Gameloop()
	{
		// A pause freezes the level and spawn timers, since nothing below runs.
		if (pause) return GlobalEnums.eGameState.Normal;

		// Checked before any spawning, so reaching the cap ends the run on the next poll.
		if (insectsCount >= maxInsects)
		{
			return GlobalEnums.eGameState.Lost;
		}

		ManageGoldBeatle();

		/* Updating level */
		if ((Time.timeSinceLevelLoad - lastLevelChange) >= stepLevel)
		{
			// Mix clears active insects and marks bonuses Deleted, then returns NextLevel without
			// raising the level, leaving the transition to the caller.
			if (Globals.Instance.mode.Equals(GlobalEnums.eGameMode.Mix))
			{
				Transform trans_list = sp_insects.Root.transform;
				for (int i = 0; i < trans_list.childCount; i++)
				{
					if (trans_list.GetChild(i).gameObject.activeSelf)
					{
						trans_list.GetChild(i).GetComponent<Insect>().DestroyThis();
					}
				}

				if (sp_bonus.Count > 0)
				{
					trans_list = sp_bonus.Root.transform;
					for (int i = 0; i < trans_list.childCount; i++)
					{
						if (trans_list.GetChild(i).gameObject.activeSelf)
						{
							trans_list.GetChild(i).GetComponent<Bonus>().Deleted = true;
						}
					}
				}

				return GlobalEnums.eGameState.NextLevel;
			}

			level++;
			lastLevelChange = Time.timeSinceLevelLoad;

			NextLevel();
		}

		if (lastSpawn >= nextSpawn)
		{
			SpawnInsect();
			// lastSpawn is reset to the clock and then grows by deltaTime each frame, so the next
			// spawn comes about Random.Range(min, max) seconds later.
			lastSpawn = Time.timeSinceLevelLoad;
			nextSpawn = lastSpawn + Random.Range(minSpawnFreq, maxSpawnFreq);
		}
		else
		{
			lastSpawn += Time.deltaTime;
		}

		return GlobalEnums.eGameState.Normal;
	}

	public override void EndGame()
	{
		// Setting over first makes Update stop scoring and reading touches.
		over = true;

		base.EndGame();
	}

	public override void NextLevel()
	{
		base.NextLevel();

		if (Globals.Instance.mode.Equals(GlobalEnums.eGameMode.Mix))
		{
			// Mix resets the gauge on each level; other modes keep the count and change background
			// every 10 levels through integer division.
			pause = false;
			insectsCount = 0;
		}
		else
		{
			BackgroundHandler.Instance.SetBackground(bg, level / 10, (level > 1));
			NotificationsScript.Instance.LevelUpNotif(level);
		}

		golden_spawned = false;

		// Spawn interval = 1 / clamp(10.5·e^(-20/level) + 0.3·sin(3.14·level)·ln(level) + 1, 1,
		// 20). At level 1 this gives 1 s (max 1.5 s); at level 20, about 1 / 4.83 ≈ 0.21 s.
		minSpawnFreq = 1f / Mathf.Min(Mathf.Max((Mathf.Exp(-1f / ((float)level / 20f)) * 10.5f) + (Mathf.Sin((level) * 3.14f) * 0.3f * Mathf.Log(level)) + 1f, 1f), 20f);
		maxSpawnFreq = minSpawnFreq + 0.5f;
		lastLevelChange = Time.timeSinceLevelLoad;

		// Each weight is A·e^(-k/level) plus a small oscillating term, then clamped; Fly is
		// floored at 10. At level 1, every other weight is below 1, so only flies spawn.
		rates[GlobalEnums.eInsectType.Fly] = (Mathf.Min(Mathf.Max((Mathf.Exp(-1f / ((float)level / 15.6f)) * 102.9f) + (Mathf.Sin((level) * 0.7057f) * 0f * Mathf.Log(level)) + 10f, 10f), 90f));
		rates[GlobalEnums.eInsectType.BigFly] = (Mathf.Min(Mathf.Max((Mathf.Exp(-1f / ((float)level / 18.9f)) * 99.1f) + (Mathf.Sin((level) * 2.4058f) * 1.1f * Mathf.Log(level)), 0f), 85f));
		rates[GlobalEnums.eInsectType.Ant] = (Mathf.Min(Mathf.Max((Mathf.Exp(-1f / ((float)level / 27.2f)) * 107.9f) + (Mathf.Sin((level) * 2.4058f) * 1.1f * Mathf.Log(level)), 0f), 70f));
		rates[GlobalEnums.eInsectType.Beatle] = (Mathf.Min(Mathf.Max((Mathf.Exp(-1f / ((float)level / 34.2f)) * 108.1f) + (Mathf.Sin((level) * 3.14f) * 0.3f * Mathf.Log(level)), 0f), 80f));
		rates[GlobalEnums.eInsectType.BigSpider] = (Mathf.Min(Mathf.Max((Mathf.Exp(-1f / ((float)level / 37.8f)) * 90.1f) + (Mathf.Sin((level) * 3.14f) * 0.3f * Mathf.Log(level)), 0f), 60f));
		rates[GlobalEnums.eInsectType.Cockroach] = (Mathf.Min(Mathf.Max((Mathf.Exp(-1f / ((float)level / 43.2f)) * 107.4f) + (Mathf.Sin((level) * 3.14f) * 0.2f * Mathf.Log(level)), 0f), 65f));
		rates[GlobalEnums.eInsectType.Caterpillar] = (Mathf.Min(Mathf.Max((Mathf.Exp(-1f / ((float)level / 52.3f)) * 99f) + (Mathf.Sin((level) * 3.14f) * 0.2f * Mathf.Log(level)), 0f), 60f));
	}

	protected override void Update()
	{
		// Base touch handling runs before the over and pause check, so touches can still score in
		// frames skipped below.
		base.Update();

		if (over || pause) return;

		// Recomputed every unpaused frame, overwriting SetScore changes: 10 points per whole
		// second, so 7.9 s adds 70.
		score = startscore + Mathf.FloorToInt(Time.timeSinceLevelLoad - startTime) * 10;

		SetGui();

		sp_insects.Update();

		last_miss += Time.deltaTime;

		// A 2 s gap without misses forgets the miss streak.
		if (last_miss >= 2f && miss_count > 0) miss_count = 0;
	}

	public override void SetScore(bool isNice, bool isShadow, int touched = 1, int r = 0)
	{
		base.SetScore(isNice, isShadow, touched, r);

		if (touched == 0)//miss
		{
			// A miss more than 1 s after the previous one only restarts the timer.
			if (last_miss > 1f)
			{
				last_miss = 0;
				return;
			}

			// Quicker misses are likelier to be punished: a miss 0.25 s after the last gives ratio
			// 75, so rolls 0–74 (75%) trigger.
			float ratio = (1f - last_miss) * 100f;

			last_miss = 0;

			int roll = Random.Range(0, 100);

			if (roll < ratio)
			{
				// After nine punished misses, the tenth always brings a shadow beetle; otherwise
				// it is 60% a shadow fly and 40% a beetle, which also resets the streak.
				if (miss_count >= 9)
				{
					SpawnShadowBeatle();
					miss_count = 0;
					return;
				}

				miss_count++;

				roll = Random.Range(0, 100);

				if (roll < 60)
				{
					SpawnShadowFly();
				}
				else
				{
					SpawnShadowBeatle();
					miss_count = 0;
				}
			}
		}
		else
		{
			// Shadow crushes also arrive with isNice false, so they lower the gauge too.
			if (!isNice) insectsCount--; //-- gauge
		}
	}

	protected override void SetGui()
	{
		Vector3 scale_tmp = percentageBar.transform.localScale;
		// The bar's width is the clamped count over the cap; 15 of 30 gives 0.5.
		scale_tmp.x = Mathf.Clamp(insectsCount, 0, 30) / (float)maxInsects;
		percentageBar.transform.localScale = scale_tmp;

		// Red at 75% or more (23+ of 30), amber from 50% (15+), green below.
		if (((float)insectsCount / (float)maxInsects) >= 0.75f)
		{
			percentageBar.color = new Color(229f/255f, 84f/255f, 84f/255f);
		}
		else if (((float)insectsCount / (float)maxInsects) >= 0.5f)
		{
			percentageBar.color = new Color(229f / 255f, 191f / 255f, 109f / 255f);
		}
		else
		{
			percentageBar.color = new Color(175f / 255f, 229f / 255f, 109f / 255f);
		}

		// Shows, for example, "07/30"; the clamp keeps the number within 0–30.
		scoreLabel.text = Mathf.Clamp(insectsCount, 0, 30).ToString("00") + "/" + maxInsects.ToString();
	}

	public override void SpawnInsect()
	{
		List<GlobalEnums.eInsectType> insRates = new List<GlobalEnums.eInsectType>();

		// Builds a ticket list in which each type appears floor(weight) times, so the pick is
		// proportional to the floored weights; at level 1, the list holds only 10 Fly tickets.
		foreach (KeyValuePair<GlobalEnums.eInsectType, float> item in rates)
		{
			for (int i = 0; i < Mathf.FloorToInt(item.Value); i++)
			{
				insRates.Add(item.Key);
			}
		}

		// The pooled insect is allocated before its type is chosen, then configured by the switch.
		var insect = GameMode.sp_insects.Allocate();
		insect.gameObject.transform.localPosition = (Vector3)Common.GetOffScreenCoordinate();

		int index = Random.Range(0, insRates.Count);

		if (insRates[index].Equals(GlobalEnums.eInsectType.GoldBeatle) && golden_spawned)
		{
			do
			{
				index = Random.Range(0, insRates.Count);
			} while (insRates[index].Equals(GlobalEnums.eInsectType.GoldBeatle));
		}

		switch (insRates[index])
		{
			case GlobalEnums.eInsectType.Fly:
				insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.Fly, 6f, 6f, GlobalEnums.eBehavior.CurvingBezier, 1, false, GlobalEnums.eHorizontalDirection.None, GlobalEnums.eVerticalDirection.Down);
				break;
			case GlobalEnums.eInsectType.BigFly:
				insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.BigFly, 6f, 6f, GlobalEnums.eBehavior.CurvingBezier, 1, false, GlobalEnums.eHorizontalDirection.None, GlobalEnums.eVerticalDirection.Down);
				break;
			case GlobalEnums.eInsectType.Ant:
				insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.Ant, 9f, 9f, GlobalEnums.eBehavior.CurvingBezier, 1, false, GlobalEnums.eHorizontalDirection.None, GlobalEnums.eVerticalDirection.Down);
				break;
			case GlobalEnums.eInsectType.Beatle:
				insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.Beatle, 6f, 6f, GlobalEnums.eBehavior.CurvingBezier, 2, false, GlobalEnums.eHorizontalDirection.None, GlobalEnums.eVerticalDirection.Down);
				break;
			case GlobalEnums.eInsectType.BigSpider:
				insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.BigSpider, 4.5f, 4.5f, GlobalEnums.eBehavior.CurvingBezier, 1, false, GlobalEnums.eHorizontalDirection.None, GlobalEnums.eVerticalDirection.Down);
				break;
			case GlobalEnums.eInsectType.Cockroach:
				insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.Cockroach, 6.5f, 6.5f, GlobalEnums.eBehavior.CurvingBezier, 1, false, GlobalEnums.eHorizontalDirection.None, GlobalEnums.eVerticalDirection.Down);
				break;
			case GlobalEnums.eInsectType.Caterpillar:
				insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.Caterpillar, 1.5f, 1.5f, GlobalEnums.eBehavior.CurvingBezier, 1, false, GlobalEnums.eHorizontalDirection.None, GlobalEnums.eVerticalDirection.Down);
				break;
			default:
				break;
		}

		sp_insects.Update();

		// Every spawn raises the gauge by one, whichever type was picked.
		insectsCount++;
	}

	private void SpawnShadowBeatle()
	{
		if (Globals.Instance.playSound.val) SoundEventManager.I.Play(AudioCollection.Instance.shadow_insect);

		var insect = GameMode.sp_insects.Allocate();

		insect.gameObject.transform.localPosition = (Vector3)Common.GetOffScreenCoordinate();

		// A shadow Beatle: the shadow flag is true, and 10 is passed where regular insects pass 1
		// or 2.
		insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.Beatle, 6f, 6f, GlobalEnums.eBehavior.CurvingBezier, 10, true, GlobalEnums.eHorizontalDirection.None, GlobalEnums.eVerticalDirection.Down);

		sp_insects.Update();

		// Shadow insects count against the loss cap like normal spawns.
		insectsCount++;
	}

	private void SpawnShadowFly()
	{
		if (Globals.Instance.playSound.val) SoundEventManager.I.Play(AudioCollection.Instance.shadow_insect);

		var insect = GameMode.sp_insects.Allocate();

		insect.gameObject.transform.localPosition = (Vector3)Common.GetOffScreenCoordinate();

		// A shadow Fly, using the same settings as a regular fly except for the shadow flag.
		insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.Fly, 6f, 6f, GlobalEnums.eBehavior.CurvingBezier, 1, true, GlobalEnums.eHorizontalDirection.None, GlobalEnums.eVerticalDirection.Down);

		sp_insects.Update();

		insectsCount++;
	}

	public override void AddInsect()
	{
		// Raises the gauge instead of lp_insect, so outside callers push the mode toward Lost.
		insectsCount++;
	}
}
