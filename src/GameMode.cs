/*
 * Runs the shared tap-and-crush logic that concrete game modes build on: it keeps score, combo and
 * crush counters and the per-level spawn settings, and it owns two static pools of insects and
 * bonuses that subclasses allocate from. LoadLevelParametrics creates those pools, so it must run
 * before SetPause, EndGame, CleanLevel or any spawning, because each of these reads the pools'
 * roots. Update turns each new touch into a world-space point query and passes the hits to
 * CheckHit, which scores insects and coins through the virtual SetScore. ManageGoldBeatle, called
 * from a subclass loop, releases one gold beetle after a random 30–90 second wait.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/* Abstract class */
public abstract class GameMode : MonoBehaviour
{
	public Image icn_goal;
	public Sprite icn;

	protected GameObject gamePanel;
	protected bool pause;
	protected bool over;

	public int count;
	public int lp_insect;

	private int _score;
	public int score { get { return _score; } set { _score = value; } }

	public int crushed;
	public int level;
	public int combo;
	public int coins;

	/// <summary>
	/// Static, so every GameMode instance shares the same two pools, and each LoadLevelParametrics
	/// call replaces both references.
	/// </summary>
	public static BaseSpawner<Insect> sp_insects;
	public static BaseSpawner<Bonus> sp_bonus;

	/* Parametrics */
	protected float minSpawnFreq;
	protected float maxSpawnFreq;
	protected float lastSpawn;
	protected float nextSpawn;
	protected int wave;
	protected int step_bg;

	/// <summary>
	/// tickGold grows only while goldHere is false; once it reaches nextGold, one gold beetle
	/// spawns. Tapping that beetle in CheckHit clears goldHere so the timer restarts.
	/// </summary>
	protected float lastGold;
	protected float nextGold;
	protected float tickGold;
	protected bool goldHere;

	protected float pb_fly;
	protected float pb_bigFly;
	protected float pb_ant;
	protected float pb_spider;
	protected float pb_beatle;
	protected float pb_cockroach;
	protected float pb_catterpilar;
	protected float pb_buglady;
	protected float pb_bee;
	/// <summary>
	/// Spawn weight per insect type; Invasion floors these into ticket counts, so a weight below 1
	/// means the type never appears.
	/// </summary>
	protected Dictionary<GlobalEnums.eInsectType, float> rates;

	/// <summary>
	/// Index of the last slap clip played, so the next one differs; NewGame sets it to -1, which
	/// lets any index through.
	/// </summary>
	protected int last_sound;
	/// <summary>
	/// Holds SetPause's second argument only while pausing, and lets Update keep reading touches
	/// during that pause.
	/// </summary>
	protected bool changing_l;

	public virtual void Set()
	{
		icn_goal.sprite = icn;

		// Every listed type starts at weight 0 until a subclass assigns it; any key a subclass
		// never writes stays unspawnable.
		rates = new Dictionary<GlobalEnums.eInsectType, float>
		{
			{GlobalEnums.eInsectType.Fly, 0},
			{GlobalEnums.eInsectType.BigFly, 0},
			{GlobalEnums.eInsectType.Ant, 0},
			{GlobalEnums.eInsectType.BigSpider, 0},
			{GlobalEnums.eInsectType.Beatle, 0},
			{GlobalEnums.eInsectType.Cockroach, 0},
			{GlobalEnums.eInsectType.Caterpillar, 0},
			{GlobalEnums.eInsectType.LadyBug, 0}
		};

		gamePanel = GameObject.Find("InsectsContenair");

		wave = 0;
	}

	public virtual void LoadLevelParametrics(int wave, float minFreq, float maxFreq)
	{
		// Each call builds fresh pools of 300 insects and 100 bonuses from the factory prefabs.
		sp_insects = new BaseSpawner<Insect>(300, InsectFactory.Instance.InsectPrefab);
		sp_bonus = new BaseSpawner<Bonus>(100, BonusFactory.Instance.BonusPrefab);

		minSpawnFreq = minFreq;
		maxSpawnFreq = maxFreq;

		// The wave argument becomes the current level that NextLevel and the spawn formulas read.
		level = wave;
	}

	public virtual void CleanLevel()
	{
		if (sp_insects.Root != null)
			GameObject.Destroy(sp_insects.Root);

		if (sp_bonus.Root != null)
			GameObject.Destroy(sp_bonus.Root);
	}


	public virtual GlobalEnums.eGameState Gameloop()
	{
		return GlobalEnums.eGameState.Normal;
	}

	public virtual void NewGame(int _s = 0)
	{
		score = _s;
		crushed = 0;
		combo = 0;
		over = false;
		last_sound = -1;
		lastGold = 0f;
		nextGold = Random.Range(30f, 90f);
		tickGold = 0f;
	}

	public virtual void EndGame()
	{
		// Freezes only active pooled insects; inactive ones and all bonuses are left as they are.
		Transform trans_list = sp_insects.Root.transform;

		for (int i = 0; i < trans_list.childCount; i++)
			if (trans_list.GetChild(i).gameObject.activeSelf)
			{
				trans_list.GetChild(i).GetComponent<Insect>().moving = false;
				trans_list.GetChild(i).GetComponent<Insect>().paused = true;
			}
	}

	public virtual void NextLevel()
	{
		AchievementsManager.I.AddLevel(level);

		SetPause(false);
	}

	public virtual void SpawnInsect()
	{
	}

	public virtual void SetPause(bool pausing, bool _l = false)
	{
		pause = pausing;
		changing_l = _l;

		// Unpausing always clears changing_l, so a level-change flag never outlives its pause.
		if (!pausing)
		{
			changing_l = false;
		}

		// With a tutorial pop-up shown, the flags are updated but no insect or bonus is touched.
		if (Globals.Instance.mode == GlobalEnums.eGameMode.Tutorial && GetComponent<Tutorial>().PopUpDisplayed)
		{
			return;
		}

		var trans_list = sp_insects.Root.transform;

		for (int i = 0; i < trans_list.childCount; i++)
		{
			if (trans_list.GetChild(i).gameObject.activeSelf)
			{
				var insect = trans_list.GetChild(i).GetComponent<Insect>();

				// Dead insects are never changed; during a level change, shadow insects keep their
				// current motion.
				if (insect.dead || (insect.shadow && _l)) continue;

				insect.moving = !pausing;
				insect.paused = pausing;
			}
		}

		// A level-change pause leaves every bonus running.
		if (changing_l) return;

		trans_list = sp_bonus.Root.transform;

		for (int i = 0; i < trans_list.childCount; i++)
		{
			if (trans_list.GetChild(i).gameObject.activeSelf)
			{
				// Only Prime bonuses carry a pause flag, so other bonus types are never frozen.
				if (trans_list.GetChild(i).GetComponent<Bonus>().type == GlobalEnums.eBonusType.Prime)
				{
					trans_list.GetChild(i).GetComponent<Bonus>()._bonus.paused = pausing;
				}
			}
		}
	}

	protected virtual void Update()
	{
		// Touches are ignored when the game is over, or when paused unless the pause is a level
		// change.
		if ((pause && !changing_l) || over) return;

		if (Input.touchCount > 0)
		{
			foreach (Touch touch in Input.touches)
			{
				// One touch over UI ends the frame's handling, dropping the touches after it as
				// well.
				if (EventSystem.current.IsPointerOverGameObject(touch.fingerId)) return;

				if (touch.phase != TouchPhase.Began) continue;

				// A zero direction turns the raycast into a point test that returns every 2D
				// collider under the finger.
				var touchPos = (Vector2)Camera.main.ScreenToWorldPoint((Vector3)touch.position);
				RaycastHit2D[] hits = Physics2D.RaycastAll(touchPos, Vector2.zero);

				CheckHit(hits, touch.position);
			}
		}
	}

	protected virtual void SetGui()
	{
	}

	protected void CheckHit(RaycastHit2D[] hits, Vector3 pos)
	{
		int count_sound = 0;

		// A BonusButton anywhere under the tap cancels the whole tap, including miss handling.
		for (int i = 0; i < hits.Length; i++)
			if (hits[i].collider.gameObject.GetComponent<BonusButton>())
				return;

		foreach (RaycastHit2D hit in hits)
		{
			if (hit.collider.gameObject.GetComponent<Bonus>())
			{
				// Coins are checked before the pause test, so they can be collected while paused;
				// in the tutorial before canCollect, the whole tap is aborted.
				if (hit.collider.gameObject.GetComponent<Bonus>().type.Equals(GlobalEnums.eBonusType.Coins))
				{
					if (Globals.Instance.mode == GlobalEnums.eGameMode.Tutorial)
					{
						if (!GetComponent<Tutorial>().canCollect)
						{
							return;
						}
					}

					hit.collider.gameObject.GetComponent<Bonus>()._bonus.TapBonus();

					if (Globals.Instance.playSound.val) SoundEventManager.I.Play(AudioCollection.Instance.coin);

					if (Globals.Instance.mode == GlobalEnums.eGameMode.Tutorial)
					{
						SetScore(true, false, 0);
					}
				}
			}

			// While paused, insects under the tap are skipped; only coins respond.
			if (pause) continue;

			if (hit.collider.gameObject.GetComponent<Insect>())
			{
				Insect ins = hit.collider.gameObject.GetComponent<Insect>();
				if (ins.Taped())
				{
					if (ins.isNice())
					{
						count_sound++;
						//play nice insect death sound
						combo = 0;
						if (Globals.Instance.playSound.val) SoundEventManager.I.Play(AudioCollection.Instance.ohno);
						// The penalty scales with the nice insect's ratio: 0.5 gives r = ceil(10)
						// = 10, and SetScore then subtracts 11.
						SetScore(true, false, 1, Mathf.CeilToInt(20 * (hit.collider.gameObject.GetComponent<NiceInsect>().GetRatio())));
					}
					else if (ins.shadow)
					{
						// Shadow insect -> crush it.
						count_sound++;
						crushed++;

						// A shadow crush keeps the combo as it is; the base SetScore still adds
						// 10, because isNice is false.
						SetScore(false, true);
					}
					else if (ins.type.Equals(GlobalEnums.eInsectType.GoldBeatle))
					{
						count_sound++;
						combo++;
						crushed++;

						// Adds one point directly rather than through SetScore, so subclass
						// SetScore logic never sees a gold beetle.
						score += 1;

						goldHere = false;

						// The combo display starts from the second consecutive crush.
						if (combo >= 2) GetComponent<GameScript>().DisplayCombo(hit.collider.transform);
					}
					else if (!ins.type.Equals(GlobalEnums.eInsectType.Cocoon))// Not nice
					{
						count_sound++;
						combo++;
						crushed++;

						SetScore(false, false);

						if (combo >= 2) GetComponent<GameScript>().DisplayCombo(hit.collider.transform);
					}

					if (ins.type.Equals(GlobalEnums.eInsectType.Cocoon))
					{
						//cocon sound !
						if (Globals.Instance.playSound.val) SoundEventManager.I.Play(AudioCollection.Instance.carapace);
					}

					if (ins.type.Equals(GlobalEnums.eInsectType.Egg))
					{
						// Cancels the slap counted by the branch above, so an egg hit by itself
						// plays its own sound rather than a slap.
						count_sound--;
						//launch egg sound
						if (Globals.Instance.playSound.val) SoundEventManager.I.Play(AudioCollection.Instance.egg);
					}
				}
				else
				{
					if (Globals.Instance.playSound.val) SoundEventManager.I.Play(AudioCollection.Instance.carapace);
				}
			}
		}

		if (count_sound > 0)
		{
			// One slap plays per tap, however many insects were hit, rerolled until it differs
			// from the previous clip.
			int index = Random.Range(0, AudioCollection.Instance.slap.Length);

			while (index == last_sound) index = Random.Range(0, AudioCollection.Instance.slap.Length);

			last_sound = index;

			if (Globals.Instance.playSound.val) SoundEventManager.I.Play(AudioCollection.Instance.slap[index]);
		}

		// An empty hit list counts as a miss: the combo resets, one point is lost, and void-tap
		// effects and achievements fire.
		if (hits.Length == 0)
		{
			combo = 0;

			if (Globals.Instance.playSound.val) SoundEventManager.I.Play(AudioCollection.Instance.miss[Random.Range(0, AudioCollection.Instance.miss.Length)]);

			SetScore(false, false, 0);

			FXManager.Instance.VoidTap(pos);

			AchievementsManager.I.AddVoid();
		}
	}

	public virtual void SetScore(bool isNice, bool isShadow, int touched = 1, int r = 0)
	{
		if (touched == 0)//miss
		{
			// A miss costs one point and never takes the score below 0.
			score = (score <= 0) ? 0 : score - 1;
		}
		else
		{
			if (!isNice)
			{
				score += 10;
			}
			else
			{
				// A nice insect costs r + 1, floored at 0; for example, a score of 5 with r = 10
				// becomes 0.
				score = (score - (r + 1)) <= 0 ? 0 : score - (r + 1);
			}
		}
	}

	public virtual void AddInsect()
	{
		lp_insect++;
	}

	public void SpawnCoins(Vector3 pos, int min = 1, int max = 1)
	{
		// FreeStyle never drops coins, and neither does the tutorial beyond level 2.
		if (Globals.Instance.mode.Equals(GlobalEnums.eGameMode.FreeStyle) || (Globals.Instance.mode == GlobalEnums.eGameMode.Tutorial && level > 2))
		{
			return;
		}

		int roll = Random.Range(1, 101);

		// Roll is 1–100, so with combo under 10 and min not 10, a drop happens only on rolls 1–29
		// (29%). A combo of 10 or more, min == 10, or tutorial levels 1–2 always drop.
		if (combo < 10 && roll >= 30 && min != 10)
		{
			if (Globals.Instance.mode != GlobalEnums.eGameMode.Tutorial || level > 2)
			{
				return;
			}
		}

		// The integer Random.Range excludes its upper bound, so max + 1 makes the count inclusive
		// of max.
		for (int i = 0, n = Random.Range(min, max + 1); i < n; i++)
		{
			var coin = sp_bonus.Allocate();

			Vector2 dir = Vector2.zero;

			roll = Random.Range(0, 6);

			// Coins land 100–200 units to one side: always right when pos.x < -200, always left
			// when pos.x > 200, and otherwise left on an even roll and right on an odd one.
			if ((pos.x - 200) < -400)
			{
				dir.x = Random.Range(pos.x + 100, pos.x + 200);
			}
			else if ((pos.x + 200) > 400)
			{
				dir.x = Random.Range(pos.x - 200, pos.x - 100);
			}
			else
			{
				dir.x = (roll % 2 == 0) ? Random.Range(pos.x - 200, pos.x - 100) : Random.Range(pos.x + 100, pos.x + 200);
			}

			// The landing height is somewhere between 50 units below the tap and the tap itself.
			dir.y = Random.Range(pos.y - 50, pos.y);

			coin.GetComponent<Coins>().SetPoints((Vector2)pos, dir);

			coin.transform.localPosition = pos;
			coin.transform.localScale = new Vector3(1f, 1f, 1f);

			coin.CreateBonus(GlobalEnums.eBonusType.Coins, 0);

			if (Globals.Instance.mode == GlobalEnums.eGameMode.Tutorial && level == 1)
			{
				// Tutorial level 1 keeps only the last coin spawned.
				GetComponent<Tutorial>().first_coins = coin.gameObject;
			}
		}

		sp_bonus.Update();
	}

	public BaseSpawner<Insect> GetSpawner()
	{
		return GameMode.sp_insects;
	}

	public BaseSpawner<Bonus> GetBonusSpawner()
	{
		return GameMode.sp_bonus;
	}

	protected void ManageGoldBeatle(GlobalEnums.eBehavior behavior = GlobalEnums.eBehavior.CurvingBezier)
	{
		// The timer advances only while no gold beetle exists. On firing, the beetle is placed
		// off-screen for CurvingBezier and at the top for other behaviours, and the next wait is
		// redrawn from 30–90 s.
		if ((tickGold >= nextGold) && !goldHere)
		{
			var goldBeatle = GameMode.sp_insects.Allocate();

			goldBeatle.gameObject.transform.localPosition = (Vector3)((behavior == GlobalEnums.eBehavior.CurvingBezier) ? Common.GetOffScreenCoordinate() : Common.GetTopScreenCoordinate());

			goldBeatle.EnableProperScript(goldBeatle.gameObject, GlobalEnums.eInsectType.GoldBeatle, 6f, 6f, behavior, 3, false, GlobalEnums.eHorizontalDirection.None, GlobalEnums.eVerticalDirection.Down);

			tickGold = 0f;
			nextGold = Random.Range(30f, 90f);
			goldHere = true;
		}
		else if (!goldHere)
		{
			tickGold += Time.deltaTime;
		}
	}
}
