/*
 * The prefabs the Game scene hands out: the insect and the bonus that the spawners pool, the combo
 * popup, the landmine's ticking count, the coin value, and the effects FXManager spawns. Field
 * lengths are in screen pixels (the spawners' scale makes a local unit a pixel); bonus radii are in
 * world units (400 pixels a unit), as the bonus scripts compare world positions.
 */
using UnityEngine;
using UnityEngine.UI;

public static class GamePrefabs
{
	/// <summary>The insect the spawner pools: every behaviour on it, off until its type or path switches it on.</summary>
	public static GameObject InsectPrefab(Material sprite, Material shadow)
	{
		GameObject root = Build.Obj("Insect", null, typeof(BoxCollider2D));
		Insect insect = root.AddComponent<Insect>();
		insect.spriteMaterial = sprite;
		insect.shadowMaterial = shadow;

		NiceInsect nice = root.AddComponent<NiceInsect>();
		nice.lifeTime = 6f;
		LayingEgg egg = root.AddComponent<LayingEgg>();
		egg.delayToEclose_spider = 3f;
		egg.delayToEclose_cockroach = 3f;
		egg.nbrEgg_spider = 3;
		egg.nbrEgg_cockroach = 2;
		ChangingSpeed speed = root.AddComponent<ChangingSpeed>();
		Cocoon cocoon = root.AddComponent<Cocoon>();
		cocoon.delay = 10f;
		SimpleInsect simple = root.AddComponent<SimpleInsect>();
		CurvingBezierPattern bezier = root.AddComponent<CurvingBezierPattern>();
		foreach (Behaviour b in new Behaviour[] { nice, egg, speed, cocoon, simple, bezier }) b.enabled = false;

		GameObject shade = Build.Obj("shadow", root.transform, typeof(SpriteRenderer));
		shade.GetComponent<SpriteRenderer>().sprite = new Sprite { name = "insect_shadow" };
		shade.transform.localPosition = new Vector3(6, -6, 1);
		shade.transform.localScale = new Vector3(70, 70, 1);

		GameObject body = Build.Obj("bug_body", root.transform, typeof(SpriteRenderer), typeof(Animation), typeof(TweenAlpha));
		Animation anim = body.GetComponent<Animation>();
		anim.clip = new AnimationClip { name = "walk", length = 0.5f };
		anim.clips = new[] { anim.clip };
		body.GetComponent<TweenAlpha>().duration = 0.5f;
		body.GetComponent<TweenAlpha>().enabled = false;
		body.transform.localScale = new Vector3(80, 80, 1);
		insect.bug_body = body;

		GameObject stain = Build.Obj("stain", root.transform, typeof(SpriteRenderer), typeof(TweenAlpha));
		stain.GetComponent<SpriteRenderer>().sprite = new Sprite { name = "stain" };
		stain.GetComponent<TweenAlpha>().duration = 1f;
		stain.GetComponent<TweenAlpha>().delay = 2f;
		stain.GetComponent<TweenAlpha>().enabled = false;
		// the stain's fade, the last after a death, hands the insect back to its pool
		stain.GetComponent<TweenAlpha>().onFinished.persistentCalls.Add(insect.DestroyThis);
		stain.transform.localPosition = new Vector3(0, 0, 2);
		stain.SetActive(false);
		insect.stain = stain;

		return Build.Prefab(root);
	}

	/// <summary>The bonus the spawner pools: a coin or a dropped bonus, its script chosen by CreateBonus.</summary>
	public static GameObject BonusPrefab(Material sprite, Material freeze, Material honey, GameObject tick, GameObject coinValue)
	{
		GameObject root = Build.Obj("Bonus", null, typeof(BoxCollider2D));
		root.GetComponent<BoxCollider2D>().size = new Vector2(80, 80);
		Bonus bonus = root.AddComponent<Bonus>();

		GameObject body = Build.Obj("body", root.transform, typeof(SpriteRenderer), typeof(Animation));
		body.transform.localScale = new Vector3(60, 60, 1);
		GameObject aera = Build.Obj("aera", root.transform, typeof(SpriteRenderer));
		aera.GetComponent<SpriteRenderer>().sprite = new Sprite { name = "bonus_aera" };
		aera.transform.localPosition = new Vector3(0, 0, 1);
		bonus.bonus_body = body;
		bonus.aera = aera.GetComponent<SpriteRenderer>();

		Coins coins = root.AddComponent<Coins>();
		coins.body = body.GetComponent<SpriteRenderer>();
		coins.prefValue = coinValue;
		ExterminatorSpray spray = root.AddComponent<ExterminatorSpray>();
		spray.radius = 0.5f;
		Landmine mine = root.AddComponent<Landmine>();
		mine.radius = 0.5f;
		mine.duration = 3f;
		mine.tickPref = tick;
		Slowtime slow = root.AddComponent<Slowtime>();
		slow.radius = 0.6f;
		slow.duration = 5f;
		slow.new_speed = 1f;
		slow.defaultSprite = sprite;
		slow.freezeRenderer = freeze;
		HoneyPot pot = root.AddComponent<HoneyPot>();
		pot.radius = 0.5f;
		pot.duration = 5f;
		pot.defaultSprite = sprite;
		pot.honeyRenderer = honey;
		foreach (Behaviour b in new Behaviour[] { coins, spray, mine, slow, pot }) b.enabled = false;

		return Build.Prefab(root);
	}

	/// <summary>"Combo" and the count, shown over the kill for 0.3 s.</summary>
	public static GameObject Combo()
	{
		GameObject root = Build.Ui("Combo", null, 0, 0, 240, 100);
		ComboAnim c = root.AddComponent<ComboAnim>();
		c.comboTxt = Text("combo_text", root.transform, 0, 20);
		c.comboNb = Text("combo_nb", root.transform, 0, -25);
		return Build.Prefab(root);
	}

	/// <summary>The landmine's 3-2-1 over the mine.</summary>
	public static GameObject BombTick()
	{
		GameObject root = Build.Ui("bomb_tick", null, 0, 0, 100, 100, typeof(Text), typeof(GEAnim));
		GEAnim a = root.GetComponent<GEAnim>();
		a.m_MoveIn.BeginPos = Vector3.zero;
		a.m_MoveOut.Delay = 1f;
		a.m_MoveOut.Time = 1f;
		root.AddComponent<BombTimer>();
		return Build.Prefab(root);
	}

	/// <summary>"+ n" for a coin picked up, flying to the coin counter at (x, y) of InGameUI.</summary>
	public static GameObject CoinValue(float x, float y)
	{
		GameObject root = Build.Ui("coin_value", null, 0, 0, 120, 60, typeof(Text), typeof(GEAnim));
		root.GetComponent<GEAnim>().m_MoveIn.BeginPos = new Vector3(x, y, 0);
		root.AddComponent<CoinsValue>();
		return Build.Prefab(root);
	}

	/// <summary>A one-off particle effect.</summary>
	public static GameObject Effect(string name)
	{
		return Build.Prefab(Build.Obj(name, null, typeof(ParticleSystem)));
	}

	static Text Text(string name, Transform parent, float x, float y)
	{
		return Build.Label(name, parent, x, y, 200, 50);
	}
}
