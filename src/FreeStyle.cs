/*
 * Runs an endless mode: Gameloop spawns a random insect whenever its timer expires and always
 * reports Normal, so there is no loss or level end. LoadLevelParametrics sets the interval range,
 * NewGame zeroes the timer so the first Gameloop call spawns at once, and Set hides the score
 * label, bars and icon when the global mode is FreeStyle.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeStyle : GameMode
{

    public Text scoreLabel;
    public Image percentageBar;
    public Image percentageBar2;
    public Image icon;

	public override void Set ()
	{
		base.Set ();

		if (Globals.Instance.mode == GlobalEnums.eGameMode.FreeStyle) 
		{

			scoreLabel.enabled = false;
			percentageBar.enabled = false ; 
			percentageBar2.enabled = false;
			icon.enabled = false;
		}

	}


	/// <summary>
	/// Also stores the range here, so Gameloop draws each interval between minFreq and maxFreq.
	/// </summary>
	public override void LoadLevelParametrics (int wave, float minFreq, float maxFreq)
	{
		base.LoadLevelParametrics (wave, minFreq , maxFreq );
		minSpawnFreq = minFreq;
		maxSpawnFreq = maxFreq;
	}


	public override void NewGame(int _s = 0)
	{
		base.NewGame (_s);

		lastSpawn = 0f;
		nextSpawn = 0f;

		NextLevel();
	}


	//Update loop
	public override GlobalEnums.eGameState Gameloop()
	{

		//if a popup is on the game is paused
		if (pause) 
		{
			// The spawn timer does not advance while paused, so spawning resumes where it left
			// off.
			return GlobalEnums.eGameState.Normal;
		}
			

		// lastSpawn accumulates deltaTime until it reaches nextSpawn, then resyncs to the level
		// clock before the next interval is drawn.
		if (lastSpawn >= nextSpawn )
		{
			SpawnInsect();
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
		over = true;
		// Destroys the pool's root object directly, and base.EndGame is not called.
		Destroy(sp_insects.Root);
	}




	protected override void Update (){

		base.Update ();
      
		GameMode.sp_insects.Update();
	}


	public override void SetScore (bool isNice, bool isShadow ,int touched = 1, int r = 0)
	{

	
		base.SetScore (isNice, isShadow,touched,r);
	}

	protected override void SetGui ()
	{
	}

	public override void SpawnInsect()
	{
        // No spawn once the pool counts 30 insects.
        if (GameMode.sp_insects.Count >= 30)
        {
            return;
        }

        // Values 0 to 14 are possible; 9 and 11 have no case and fall to default, so Fly takes 5
        // of 15 picks, BigFly, Ant and Caterpillar 2 each, and LadyBug, BigSpider, Cockroach and
        // Beatle 1 each.
        int index = Random.Range(0, 15);
        // Allocated before the switch; every branch starts it at an off-screen point on a
        // CurvingBezier path.
        Insect insect = GameMode.sp_insects.Allocate();
        switch (index)
        {
            case 0 :
            case 1 :
            case 2 :
            default:
                insect.gameObject.transform.localPosition = Common.GetOffScreenCoordinate();
                insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.Fly, 3.5f, 3.5f, GlobalEnums.eBehavior.CurvingBezier);
                break;
			case 3 :
                insect.gameObject.transform.localPosition = Common.GetOffScreenCoordinate();
                insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.LadyBug, 3.5f, 3.5f, GlobalEnums.eBehavior.CurvingBezier);
                break;
			case 4 :
			case 5 :
                insect.gameObject.transform.localPosition = Common.GetOffScreenCoordinate();
                insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.BigFly, 5.5f, 5.5f, GlobalEnums.eBehavior.CurvingBezier);
                break;
			case 6 :
			case 7 :
                insect.gameObject.transform.localPosition = Common.GetOffScreenCoordinate();
                insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.Ant, 7.5f, 7.5f, GlobalEnums.eBehavior.CurvingBezier);
                break;
			case 8 :
                insect.gameObject.transform.localPosition = Common.GetOffScreenCoordinate();
                insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.BigSpider, 4.5f, 4.5f, GlobalEnums.eBehavior.CurvingBezier);
                break;
			case 10 :
                insect.gameObject.transform.localPosition = Common.GetOffScreenCoordinate();
                insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.Cockroach, 4.5f, 4.5f, GlobalEnums.eBehavior.CurvingBezier);
                break;
			case 12 :
			case 13 :
                insect.gameObject.transform.localPosition = Common.GetOffScreenCoordinate();
                insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.Caterpillar, 1.5f, 1.5f, GlobalEnums.eBehavior.CurvingBezier);
                break;
			case 14 :
                insect.gameObject.transform.localPosition = Common.GetOffScreenCoordinate();
                insect.EnableProperScript(insect.gameObject, GlobalEnums.eInsectType.Beatle, 3.5f, 3.5f, GlobalEnums.eBehavior.CurvingBezier , 2 );
                break;
        }
        GameMode.sp_insects.Update();
    }
}
