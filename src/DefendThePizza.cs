/*
 * Runs a wave-based round in which insects fall from the top of the screen toward a pizza whose
 * life is drained in steps and shown as a shrinking, recoloured bar and pizza image. The
 * five-argument LoadLevelParametrics must supply the life total and step before NewGame, which
 * fills currentLife and calls NextLevel to derive the wave size lp_insect and per-type spawn
 * weights from the level. Gameloop spawns on a random timer until count reaches lp_insect, then
 * flushes the remaining insects and reports NextLevel. SetScore drains life, counts kills and
 * turns quick successive misses into shadow insects.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DefendThePizza : GameMode
{


    public Text scoreLabel;
    public Image pizzaLifeBar;
    public Image pizza;
    public Image pizzaCardBoard;

	/// <summary>
	/// Stays 0 until the five-argument LoadLevelParametrics sets it; SetGui draws nothing while it
	/// is 0, and NewGame would then start at currentLife 0, which Gameloop reports as Lost.
	/// </summary>
	private float maxLife;

	public float currentLife;

    private float step ;

	public float lp_probaNiceInsect;

	public float lp_speedInsect;

	public float lp_lifeTimeNiceInsect;

	/// <summary>
	/// Seconds since the last SetScore call with touched == 0; Update advances it and each such
	/// call resets it.
	/// </summary>
	public float last_miss;

	public int insectCount = 0;

    private bool golden_spawned;

    private bool done;

    private int dead_count;

    private int bonus_count;

    /// <summary>
    /// Shadow spawns since the last shadow beetle; at 9 the next one is forced to be a beetle.
    /// </summary>
    private int miss_count;

    private int sound_count;




	public override void Set ()
	{
		base.Set ();
		 
		pizzaLifeBar.enabled = true;
	}




	/// <summary>
	/// Returns early when the pizza Image compares equal to null, as a destroyed Unity object does.
	/// </summary>
	private void OnDisable(){

		if (pizza.Equals(null))
			return;

		pizza.enabled = false;
		pizzaCardBoard.enabled = false;
	}

	public override void LoadLevelParametrics (int wave, float minFreq, float maxFreq)
	{
	}

	/// <summary>
	/// Ignores minFreq and maxFreq and always passes 0.2 and 0.5 to the base, then stores the
	/// level's life and per-step drain.
	/// </summary>
	public void LoadLevelParametrics (int wave, float minFreq, float maxFreq , float life , float lifeStep)
	{
		base.LoadLevelParametrics (wave, 0.2f, 0.5f);
		maxLife = life;
		step = lifeStep;
	}

	protected override void Update (){

		base.Update ();
		SetGui ();
        GameMode.sp_insects.Update();
		// After 2 seconds with no touched == 0 call, the shadow streak is cleared.
		last_miss += Time.deltaTime;
		if (last_miss >= 2 && miss_count > 0)
			miss_count = 0;
		
	}


    public DefendThePizza()
    {
    }




    public override void SetScore (bool isNice, bool isShadow ,int touched = 1 , int r = 0)
    {
        
        if (done)
            return;


		base.SetScore (isNice , isShadow , touched , r);  //touched = 1 default

		// Drains one step, then still falls through to the kill count below.
		if (touched == -1 )
			currentLife -= step;

		if (touched == 0)
        {
            if (last_miss > 1)
            {
				last_miss = 0f;
                return;
            }
            else
            {
                // Gaps over 1 second spawn nothing; shorter gaps scale the chance down linearly,
                // e.g. last_miss 0.3 gives proba_shadow 70, so 70 of the 100 possible rolls (0 to
                // 69) pass.
                float proba_shadow = (1 - last_miss) * 100;
				last_miss = 0f;
                int roll = Random.Range(0, 100);
				if (roll < proba_shadow)
                {

					// Nine shadow flies in a row force a beetle; otherwise a fly comes 60% of the
					// time and a beetle 40%, and every beetle resets the streak.
					if (miss_count >= 9 )
                    {
                        SpawnShadowBeatle();
						miss_count = 0;
                    }
                    else
                    {
                        miss_count++;
                        roll = Random.Range(0, 100);
						if (roll < 60)
                        {
                            SpawnShadowFly();
                        }
                        else
                        {
							miss_count = 0;
                            SpawnShadowBeatle();
                        }
                        
                    }

						

                } 
            }
            return;
               
        }
        if (isNice || isShadow)
        {

		}
        else
            count++;

	}

	/// <summary>
	/// Scales the bar along x and the pizza uniformly by the clamped life ratio; returns early
	/// while maxLife is 0 to avoid dividing by zero.
	/// </summary>
	protected override void SetGui ()
	{

        // handle the cool pizza here 

		if (maxLife == 0f )
			return;		



        float lifeRatio = Mathf.Clamp01(currentLife / maxLife);


        Vector3 barScale = pizzaLifeBar.transform.localScale;
        barScale.x = lifeRatio;
        pizzaLifeBar.transform.localScale = barScale;


        pizza.transform.localScale = new Vector3(lifeRatio, lifeRatio, lifeRatio);

		// Thresholds use the unclamped ratio: 40 of 100 life gives 0.4, which skips the 0.15
		// branch and takes the 0.5 one.
		if (currentLife / maxLife <= 0.15f) 
		{
			pizzaLifeBar.color = new Color (0.8980392f, 0.32941177f, 0.32941177f, 1.0f);

		} 
		else if (currentLife / maxLife <= 0.5f){

			pizzaLifeBar.color = new Color (0.8980392f, 0.7490196f, 0.42745098f, 1.0f);
		}
		else 
		{
			pizzaLifeBar.color = new Color (0.6862745f, 0.8980392f, 0.42745098f, 1.0f);
		}
	}
	
		
		public override GlobalEnums.eGameState Gameloop ()
		{
        
        if (currentLife <= 0f)
        {
            return GlobalEnums.eGameState.Lost;
        }


        // lastSpawn accumulates deltaTime until it reaches nextSpawn; a spawn resyncs it to the
        // level clock and schedules the next one a random interval later, and spawning stops once
        // count equals lp_insect.
        if (lastSpawn >= nextSpawn && count != lp_insect)
        {
            SpawnInsect();
            lastSpawn = Time.timeSinceLevelLoad;
            nextSpawn = lastSpawn + Random.Range(minSpawnFreq, maxSpawnFreq);
        }
        else
        {
            lastSpawn += Time.deltaTime;
        }


		ManageGoldBeatle (GlobalEnums.eBehavior.TopToBot);


        // With the quota met, done freezes SetScore, dead or shadow insects are tallied, and every
        // other active one gets speed 15 and NiceInsect currentTime -1.
        if (count == lp_insect)
        {
            done = true;
            dead_count = 0;
            Transform floor = GameMode.sp_insects.Root.transform;
            for (int i = 0; i < floor.childCount; ++i)
            {
                if (floor.GetChild(i).gameObject.activeSelf)
                {
                    if (floor.GetChild(i).GetComponent<Insect>().dead || floor.GetChild(i).GetComponent<Insect>().shadow)
                    {
                        ++dead_count;
                    }
                    else
                    {
						floor.GetChild(i).GetComponent<Insect>().verticalSpeed = 15f;

						floor.GetChild(i).GetComponent<NiceInsect>().currentTime = -1f;
                    }

                }
            }
        }

        // The level ends once the pool's Count equals dead_count: all active insects are forced
        // off screen, non-coin bonuses are flagged Deleted, and level is raised before NextLevel
        // is returned.
        if (count == lp_insect && GameMode.sp_insects.Count - dead_count == 0)
        {
            Transform floor = GameMode.sp_insects.Root.transform;
            for (int i = 0; i < floor.childCount; ++i)
            {
                if (floor.GetChild(i).gameObject.activeSelf)
                {
					floor.GetChild(i).GetComponent<Insect>().verticalSpeed = 15f;
					floor.GetChild(i).GetComponent<CurvingBezierPattern>().ForceExitOffScreen();
                }
            }
            if (GameMode.sp_bonus.Count > 0)
            {
                floor = GameMode.sp_bonus.Root.transform;
                for (int i = 0; i < floor.childCount; ++i)
                {
					if (floor.GetChild(i).gameObject.activeSelf && !floor.GetChild(i).GetComponent<Bonus>().type.Equals(GlobalEnums.eBonusType.Coins))
                    {
                        floor.GetChild(i).GetComponent<Bonus>().Deleted = true;
                    }
                }
            }

            ++level;

            if (Globals.Instance.mode == GlobalEnums.eGameMode.Mix)
            {
                pizza.enabled = false;
                pizzaCardBoard.enabled = false;
            }
            
            return GlobalEnums.eGameState.NextLevel;
        }
        
        return GlobalEnums.eGameState.Normal;
    }


    /// <summary>
    /// sound_count starts at 3 so the first shadow fly is heard; currentLife copies maxLife, so
    /// life must be loaded before this call.
    /// </summary>
    public override void NewGame(int _s = 0)
    {

        base.NewGame(_s);
		
		miss_count = 0;
		sound_count = 3;

        currentLife = maxLife;
        over = false;
        scoreLabel.enabled = false;
        pizza.enabled = true;
        pizzaCardBoard.enabled = true;
        SetGui();
        NextLevel();


    }

    public override void EndGame()
    {
        over = true;
        base.EndGame();

    }


    public override void NextLevel()
    {

        base.NextLevel();

        
        count = 0;
        insectCount = 0;
        if( Globals.Instance.mode.Equals( GlobalEnums.eGameMode.Mix))
            currentLife =  maxLife;
        
        golden_spawned = false;
        done = false;


        // Rises from about 10 toward 112 with level, plus a sine wobble scaled by ln(level),
        // clamped to 10..441 and rounded up; at level 1 the exponential term is 101.9·e^-9.2 ≈
        // 0.01 and ln 1 = 0, so lp_insect = ceil(10.01) = 11.
        lp_insect = Mathf.CeilToInt(Mathf.Min(Mathf.Max(Mathf.Exp(-1 / ((float)level / 9.2f)) * 101.9f + Mathf.Sin(level * 0.8411f) * 1.8f * Mathf.Log(level) + 10 ,10),441));

        // Each weight reaches e^-1 ≈ 37% of its amplitude when level equals its divisor, so larger
        // divisors (Caterpillar 52.3 versus Fly 15.6) bring a type in later. At level 1 only Fly,
        // floored at 10, gets entries in SpawnInsect's list among the types set here.
        rates[GlobalEnums.eInsectType.Fly] = Mathf.Min(Mathf.Max(Mathf.Exp(-1 / ((float)level / 15.6f)) * 102.9f + Mathf.Sin(level * 0.7057f) * 0 * Mathf.Log(level) + 10 ,10),90);
        rates[GlobalEnums.eInsectType.BigFly] = Mathf.Min(Mathf.Max(Mathf.Exp(-1 / ((float)level / 18.9f)) * 99.1f + Mathf.Sin(level * 2.4058f) * 1.1f * Mathf.Log(level) , 0),85);
        rates[GlobalEnums.eInsectType.Ant] = Mathf.Min(Mathf.Max(Mathf.Exp(-1 / ((float)level / 27.2f)) * 107.9f + Mathf.Sin(level * 2.4058f) * 1.1f * Mathf.Log(level),0) , 70);

        rates[GlobalEnums.eInsectType.Beatle] = Mathf.Min(Mathf.Max(Mathf.Exp(-1 / ((float)level / 34.2f)) * 108.1f + Mathf.Sin(level * 3.14f) * 0.3f * Mathf.Log(level),0),80);
        rates[GlobalEnums.eInsectType.BigSpider] = Mathf.Min(Mathf.Max(Mathf.Exp(-1 / ((float)level / 37.8f)) * 90.1f + Mathf.Sin(level * 3.14f) * 0.3f * Mathf.Log(level),0),60);
        rates[GlobalEnums.eInsectType.Cockroach] = Mathf.Min(Mathf.Max(Mathf.Exp(-1 / ((float)level / 43.2f)) * 107.4f + Mathf.Sin(level * 3.14f) * 0.2f * Mathf.Log(level),0),65);

        rates[GlobalEnums.eInsectType.Caterpillar] = Mathf.Min(Mathf.Max(Mathf.Exp(-1 / ((float)level / 52.3f)) * 99.0f + Mathf.Sin(level * 3.14f) * 0.2f * Mathf.Log(level), 0), 60);

        pause = false;
    }



	public override void SpawnInsect()
	{
        
		if (insectCount >= lp_insect )
			return;
		if (GameMode.sp_insects.Count >= 30)
			return;
		
		// Holds floor(weight) copies of each type, so a uniform pick follows the floored weights;
		// Fly 10.7 and Ant 5 give 10 and 5 entries, a 2-in-3 Fly chance.
		List<GlobalEnums.eInsectType> weightedTypes = new List<GlobalEnums.eInsectType>();
		foreach (KeyValuePair<GlobalEnums.eInsectType, float> rate in rates)
		{
			for (int i = 0; i < Mathf.FloorToInt(rate.Value); ++i)
				weightedTypes.Add(rate.Key);
		}
        
        int index = Random.Range(0, weightedTypes.Count);

        if (weightedTypes[index].Equals(GlobalEnums.eInsectType.GoldBeatle) && golden_spawned)
            do
            {
                index = Random.Range(0, weightedTypes.Count);

            }while(weightedTypes[index].Equals(GlobalEnums.eInsectType.GoldBeatle) );


        Insect insect = GameMode.sp_insects.Allocate();
		insect.gameObject.transform.localPosition = Common.GetTopScreenCoordinate();

		switch(weightedTypes[index])
		{
        case GlobalEnums.eInsectType.Cockroach:
				insect.EnableProperScript (insect.gameObject, GlobalEnums.eInsectType.Cockroach, 6.5f, 6.5f, GlobalEnums.eBehavior.TopToBot);
				break;
           
		case GlobalEnums.eInsectType.Ant:
			insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.Ant, 9f, 9f ,GlobalEnums.eBehavior.TopToBot );
			break;
		case GlobalEnums.eInsectType.Fly:
			insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.Fly, 6f, 6f ,GlobalEnums.eBehavior.TopToBot);
			break;
		case GlobalEnums.eInsectType.BigFly:
			insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.BigFly, 6f, 6f,GlobalEnums.eBehavior.TopToBot);
			break;
		case GlobalEnums.eInsectType.Beatle:
			insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.Beatle, 6f, 6f,GlobalEnums.eBehavior.TopToBot,2);
			break;

		case GlobalEnums.eInsectType.BigSpider:
			insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.BigSpider, 4.5f, 4.5f,GlobalEnums.eBehavior.TopToBot);
			break;
		case GlobalEnums.eInsectType.Caterpillar:
			insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.Caterpillar, 1.5f, 1.5f,GlobalEnums.eBehavior.TopToBot);
			break;


		}
		insectCount++;
		GameMode.sp_insects.Update();
		
		return;
	}



	private void SpawnShadowBeatle(){

		if (GameMode.sp_insects.Count >= 30)
			return;

		if (Globals.Instance.playSound.val) 
		{
			SoundEventManager.I.Play (AudioCollection.Instance.shadow_insect );
		}

        Insect insect = GameMode.sp_insects.Allocate();
        insect.gameObject.transform.localPosition = Common.GetTopScreenCoordinate();
		insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.Beatle, 6f, 6f, GlobalEnums.eBehavior.TopToBot, 10 , true);
        GameMode.sp_insects.Update();

    }

    /// <summary>
    /// Starting from 3, successive calls play, skip, skip, skip, play, so one shadow fly in four is
    /// heard; the counter advances with sound off too, but a capped spawn returns before touching
    /// it.
    /// </summary>
    private void SpawnShadowFly( )
    {

        if (GameMode.sp_insects.Count >= 30)
            return;

		if (Globals.Instance.playSound.val && sound_count >= 3) 
		{
			SoundEventManager.I.Play (AudioCollection.Instance.shadow_insect );
			sound_count = 0 ; 
		} else
			sound_count ++;


        Insect insect = GameMode.sp_insects.Allocate();
        insect.gameObject.transform.localPosition = Common.GetTopScreenCoordinate();
		insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.Fly, 6f, 6f, GlobalEnums.eBehavior.TopToBot ,1 , true);
        GameMode.sp_insects.Update();

    }

    /// <summary>
    /// Insects added here also use up the wave quota checked by SpawnInsect.
    /// </summary>
    public override void AddInsect()
    {
		base.AddInsect ();
        insectCount++;
    }

}
