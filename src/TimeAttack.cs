/*
 * Runs a countdown game mode: each frame the remaining time drains and the bar is redrawn, while
 * hits and misses reported through SetScore take time away or give it back. Gameloop returns Lost
 * once the timer reaches zero and keeps spawning insects until enough have been killed. After that
 * it clears the field and returns NextLevel. NextLevel then resets the counters and timer and
 * works out the new level's spawn settings from curves of the level number. LoadLevelParametrics
 * with the total time must run before NewGame, because NewGame and NextLevel refill the timer from
 * maxTime.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TimeAttack : GameMode
{
    // Parametrics
	public Text scoreLabel;
	public Image timeBar;
    public Image percentageBar2;

    /// <summary>
    /// Each level starts with this much time, and Update caps the timer at it. While it is 0,
    /// SetGui draws nothing and Gameloop reports Lost at once.
    /// </summary>
    private float maxTime;                  // Temps max
	public float currentTime;               // Temps courant
    private float step;                     // Pas

    /// <summary>
    /// Per-level settings rebuilt by NextLevel: nice-insect spawn chance in percent, insect speed
    /// and nice-insect lifetime.
    /// </summary>
    public float lp_probaNiceInsect;
    public float lp_speedInsect;
    public float lp_lifeTimeNiceInsect;

	/// <summary>
	/// Spawns counted so far this level, set back to 0 by NextLevel. SpawnInsect stops spawning
	/// regular insects once this reaches lp_insect, and AddInsect adds to it too.
	/// </summary>
	public int insectCount;
	private int bonus_count;
    /// <summary>
    /// Set in the first pass of Gameloop and read by the level-end test that follows it in the same
    /// call.
    /// </summary>
    int dead_count = 0;
    bool golden_spawned = false;

    public TimeAttack() { }

    public override void Set()
	{
        base.Set();
        timeBar.enabled = true;
		scoreLabel.enabled = true;
        percentageBar2.enabled = true;
	}

    /// <summary>
    /// Left empty, so a call with only three arguments changes nothing. The five-argument overload
    /// below calls the base version directly.
    /// </summary>
    public override void LoadLevelParametrics(int wave, float minFreq, float maxFreq)
    {
    }

    public void LoadLevelParametrics(int wave, float minFreq, float maxFreq, float totalTime, float timeStep)
    {
        base.LoadLevelParametrics(wave, minFreq, maxFreq);
        maxTime = totalTime;
        currentTime = totalTime;
        step = timeStep;
    }

    protected override void Update()
	{
        base.Update();
        currentTime -= Time.deltaTime;
        // SetScore can add time, so the timer is capped here and never goes above the level's
        // starting time.
        if (currentTime >= maxTime) currentTime = maxTime;
		SetGui();
        GameMode.sp_insects.Update();

    }

    public override void SetScore(bool isNice, bool isShadow, int touched = 1, int r = 0)
    {
        base.SetScore(isNice, isShadow, touched, r);
        // A miss or a hit on a nice insect costs one step. A hit on any other non-shadow insect
        // adds one step and counts toward the kill goal in count, which Gameloop checks. Shadow
        // hits leave the timer as it is.
        if (touched == 0) currentTime -= step;
        else if (isNice) currentTime -= step;
        else if (!isShadow) { count++; currentTime += step; }
    }

	protected override void SetGui()
    {
        // Skipped while paused or before any total time is loaded, which also avoids dividing by
        // zero.
        if (maxTime == 0 || pause) return;
        Vector3 newScale = timeBar.transform.localScale;
		// Clamped because the timer can go below zero before Gameloop reports the loss.
		newScale.x = Mathf.Clamp01( currentTime / maxTime ) ;
		timeBar.transform.localScale = newScale;
        // Colour depends on the share of time left: up to 15% gets the first colour, up to 50% the
        // second, anything above that the third.
        if (currentTime / maxTime <= 0.15f) timeBar.color = new Color(0.898039216f, 0.329411765f, 0.329411765f);
        else if (currentTime / maxTime <= 0.50f) timeBar.color = new Color(0.898039216f, 0.749019608f, 0.42745098f);
        else timeBar.color = new Color(0.68627451f, 0.898039216f, 0.42745098f);
    }


    public override GlobalEnums.eGameState Gameloop()
	{
		if(currentTime <= 0)
		{
			return GlobalEnums.eGameState.Lost;
		}
        ManageGoldBeatle(GlobalEnums.eBehavior.CurvingBezier);
        // Spawns stop once the kill goal is met. Between spawns, lastSpawn moves forward by the
        // frame time until it reaches the random deadline.
        if (this.lastSpawn >= this.nextSpawn && this.count != this.lp_insect)
        {
            this.SpawnInsect();
            this.lastSpawn = Time.timeSinceLevelLoad;
            this.nextSpawn = this.lastSpawn + Random.Range(this.minSpawnFreq, this.maxSpawnFreq);
        }
        else this.lastSpawn += Time.deltaTime;
        // Once the goal is met, active insects that are dead are counted. Every other live one
        // except a GoldBeatle gets vertical speed 15 and its NiceInsect timer set to -1.
        if (count == this.lp_insect)
        {
            dead_count = 0;
            Transform parent = GameMode.sp_insects.Root.transform;
            for (int i = 0; i < parent.childCount; ++i)
            {
                if (parent.GetChild(i).gameObject.activeSelf)
                {
                    if (parent.GetChild(i).GetComponent<Insect>().dead)
                        dead_count++;
                    else
                    {
                        if (parent.GetChild(i).GetComponent<Insect>().type != GlobalEnums.eInsectType.GoldBeatle)
                        {
                            parent.GetChild(i).GetComponent<Insect>().verticalSpeed = 15;
                            parent.GetChild(i).GetComponent<NiceInsect>().currentTime = -1;
                        }
                    }
                }
            }
        }
        // The level ends only when every insect still in the pool is dead. The dead ones are then
        // destroyed.
        if (count == this.lp_insect && GameMode.sp_insects.Count - dead_count == 0)
        {
            if (dead_count > 0)
            {
                Transform parent = GameMode.sp_insects.Root.transform;
                for (int i = 0; i < parent.childCount; ++i)
                {
                    if (parent.GetChild(i).gameObject.activeSelf)
                        parent.GetChild(i).GetComponent<Insect>().DestroyThis();
                }
            }
            // Bonuses are flagged Deleted at level end, except landmines.
            if (GameMode.sp_bonus.Count > 0)
            {
                Transform bonusParent = GameMode.sp_bonus.Root.transform;
                for (int i = 0; i < bonusParent.childCount; ++i)
                {
                    if (bonusParent.GetChild(i).gameObject.activeSelf && bonusParent.GetChild(i).gameObject.GetComponent<Bonus>().type != GlobalEnums.eBonusType.Landmine)
                        bonusParent.GetChild(i).GetComponent<Bonus>().Deleted = true;
                }
            }
            level++;
            return GlobalEnums.eGameState.NextLevel;
        }
        return GlobalEnums.eGameState.Normal;
    }


    public override void NewGame(int _s = 0)
	{
        base.NewGame(_s);
        // Requires maxTime to be loaded already; otherwise the timer starts at 0 and the next
        // Gameloop returns Lost.
        currentTime = maxTime;
		scoreLabel.enabled = false;
		this.SetGui();
        this.NextLevel();

    }

	public override void EndGame()
	{
		// Set before calling the base so the base EndGame already sees the game as over.
		over = true;
        base.EndGame();
	}

    public override void NextLevel()
    {
        base.NextLevel();
        count = 0;
        insectCount = 0;
        currentTime = maxTime;
        golden_spawned = false;
        // The kill goal grows with the level and is kept between 8 and 441, then rounded up. For
        // level 1, exp(-10)·99.2 ≈ 0.0045 and Log(1) = 0, so the sum is 8.0045, which rounds up to
        // 9. For high levels the exponential term tends to 1, so the goal settles near 107, plus a
        // small sine wobble.
        this.lp_insect = Mathf.CeilToInt(Mathf.Min(Mathf.Max(Mathf.Exp(-1f / ((float)level / 10f)) * 99.2f + Mathf.Sin(level * 0.8438f) * 1.9f * Mathf.Log(level) + 8f, 8f), 441f));
        // Speed runs from 5 at low levels toward the cap of 25. At level 1, exp(-21.4) is close to
        // zero, so the result is 5.
        this.lp_speedInsect = Mathf.Min(Mathf.Max(Mathf.Exp(-1f / ((float)level / 21.4f)) * 20f + Mathf.Sin(level * 0.0075f) * 0.8f * Mathf.Log(level) + 5f, 5f), 25f);
        // The sine term is multiplied by Log(level), so at level 1 it is zero. The chance starts
        // near 0 and is capped at 60.
        this.lp_probaNiceInsect = Mathf.Min(Mathf.Max(Mathf.Exp(-1f / ((float)level / 10.7f)) * 30f + Mathf.Sin(level * 3.14f) * 0.8f * Mathf.Log(level), 0f), 60f);
        this.lp_lifeTimeNiceInsect = Mathf.Min(Mathf.Max(Mathf.Exp(-1f / ((float)level / 11.8f)) * 18.6f + Mathf.Sin(level * 2f) * 0.1f * Mathf.Log(level), 2f), 10f);

        // Each weight is the number of slots that type gets in SpawnInsect's draw list. Fly and
        // LadyBug use the same curve, with the sine term multiplied by zero, so both stay between
        // 10 and 90.
        this.rates[GlobalEnums.eInsectType.Fly] = Mathf.Min(Mathf.Max(Mathf.Exp(-1f / ((float)level / 15.6f)) * 102.9f + Mathf.Sin(level * 0.7057f) * 0 * Mathf.Log(level) + 10, 10), 90);
        this.rates[GlobalEnums.eInsectType.BigFly] = Mathf.Min(Mathf.Max(Mathf.Exp(-1f / ((float)level / 18.9f)) * 99.1f + Mathf.Sin(level * 2.4058f) * 1.1f * Mathf.Log(level), 0f), 85f);
        this.rates[GlobalEnums.eInsectType.Ant] = Mathf.Min(Mathf.Max(Mathf.Exp(-1f / ((float)level / 27.2f)) * 107.9f + Mathf.Sin(level * 2.4058f) * 1.1f * Mathf.Log(level), 0f), 70f);
        this.rates[GlobalEnums.eInsectType.Beatle] = Mathf.Min(Mathf.Max(Mathf.Exp(-1f / ((float)level / 34.2f)) * 108.1f + Mathf.Sin(level * 3.14f) * 0.3f * Mathf.Log(level), 0f), 80f);
        this.rates[GlobalEnums.eInsectType.BigSpider] = Mathf.Min(Mathf.Max(Mathf.Exp(-1f / ((float)level / 37.8f)) * 90.1f + Mathf.Sin(level * 3.14f) * 0.3f * Mathf.Log(level), 0f), 60f);
        this.rates[GlobalEnums.eInsectType.Cockroach] = Mathf.Min(Mathf.Max(Mathf.Exp(-1f / ((float)level / 43.2f)) * 107.4f + Mathf.Sin(level * 3.14f) * 0.2f * Mathf.Log(level), 0f), 65f);
        this.rates[GlobalEnums.eInsectType.Caterpillar] = Mathf.Min(Mathf.Max(Mathf.Exp(-1f / ((float)level / 52.3f)) * 99f + Mathf.Sin(level * 3.14f) * 0.2f * Mathf.Log(level), 0f), 60f);
        this.rates[GlobalEnums.eInsectType.LadyBug] = Mathf.Min(Mathf.Max(Mathf.Exp(-1f / ((float)level / 15.6f)) * 102.9f + Mathf.Sin(level * 0.7057f) * 0 * Mathf.Log(level) + 10, 10), 90);

        this.pause = false;
        
	}

	public override void SpawnInsect()
	{
        // No spawn when 50 or more insects are already in the pool.
        if (GameMode.sp_insects.Count >= 50) return;
        List<GlobalEnums.eInsectType> weightedTypes = new List<GlobalEnums.eInsectType>();
        // Each type is entered floor(rate) times. For example, a rate of 10.7 gives 10 entries.
        foreach (KeyValuePair<GlobalEnums.eInsectType, float> pair in this.rates)
        {
            for (int i = 0; i < Mathf.FloorToInt(pair.Value); i++)
            {
                weightedTypes.Add(pair.Key);
            }
        }
        int r = Random.Range(0, 100);
        // r runs from 0 to 99, so a chance of 12.9 gives floor 12, meaning r is 0 to 11, a 12%
        // chance.
        if (r < Mathf.FloorToInt(this.lp_probaNiceInsect))
        {
            Insect insect = GameMode.sp_insects.Allocate();
            insect.gameObject.transform.localPosition = Common.GetOffScreenCoordinate();
            // The integer Random.Range excludes its upper bound. Since the LadyBug rate is at
            // least 10, r is always below the ceiling and the LadyBug branch always runs.
            r = Random.Range(1, Mathf.CeilToInt(this.rates[GlobalEnums.eInsectType.LadyBug]));
            if (r < Mathf.CeilToInt(this.rates[GlobalEnums.eInsectType.LadyBug]))
            {
                insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.LadyBug, this.lp_speedInsect, this.lp_speedInsect, GlobalEnums.eBehavior.CurvingBezier, 1);
            }
            insect.gameObject.GetComponent<NiceInsect>().lifeTime = this.lp_lifeTimeNiceInsect;
            GameMode.sp_insects.Update();
        }

        // Nice insects spawned above do not count toward insectCount, so they do not use up the
        // level's regular spawns.
        if (this.insectCount < this.lp_insect)
        {
            r = Random.Range(0, weightedTypes.Count);
            // Keeps redrawing until the pick is neither LadyBug nor a GoldBeatle after one has
            // spawned. The outer loop runs the inner one again whenever a LadyBug comes up.
            if ((weightedTypes[r].Equals(GlobalEnums.eInsectType.GoldBeatle) && golden_spawned) || weightedTypes[r].Equals(GlobalEnums.eInsectType.LadyBug)) { do { do { r = Random.Range(0, weightedTypes.Count); } while (weightedTypes[r].Equals(GlobalEnums.eInsectType.GoldBeatle) && golden_spawned); } while (weightedTypes[r].Equals(GlobalEnums.eInsectType.LadyBug)); }
            Insect insect = GameMode.sp_insects.Allocate();
            insect.gameObject.transform.localPosition = Common.GetOffScreenCoordinate();
            switch (weightedTypes[r])
            {
                case GlobalEnums.eInsectType.Fly:
                    insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.Fly, this.lp_speedInsect, this.lp_speedInsect, GlobalEnums.eBehavior.CurvingBezier);
                    break;
                case GlobalEnums.eInsectType.BigFly:
                    insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.BigFly, this.lp_speedInsect, this.lp_speedInsect, GlobalEnums.eBehavior.CurvingBezier);
                    break;
                case GlobalEnums.eInsectType.Ant:
                    // Ants move one unit faster than the level speed.
                    insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.Ant, this.lp_speedInsect + 1, this.lp_speedInsect + 1, GlobalEnums.eBehavior.CurvingBezier);
                    break;
                case GlobalEnums.eInsectType.Beatle:
                    insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.Beatle, this.lp_speedInsect, this.lp_speedInsect, GlobalEnums.eBehavior.CurvingBezier, 2);
                    break;
                case GlobalEnums.eInsectType.BigSpider:
                    insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.BigSpider, this.lp_speedInsect, this.lp_speedInsect, GlobalEnums.eBehavior.CurvingBezier);
                    break;
                case GlobalEnums.eInsectType.Cockroach:
                    insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.Cockroach, this.lp_speedInsect, this.lp_speedInsect, GlobalEnums.eBehavior.CurvingBezier);
                    break;
                case GlobalEnums.eInsectType.Caterpillar:
                    // Caterpillars move three units slower. At level 1 that is 5 - 3 = 2.
                    insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.Caterpillar, this.lp_speedInsect - 3, this.lp_speedInsect - 3, GlobalEnums.eBehavior.CurvingBezier);
                    break;
            }
            insectCount++;
            GameMode.sp_insects.Update();
        }
    }

    /// <summary>
    /// Insects added through the base also count toward the spawn limit.
    /// </summary>
    public override void AddInsect()
    {
        base.AddInsect();
        insectCount++;
    }
}
