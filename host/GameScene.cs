/*
 * The "Game" scene: the field, the insects, the bonuses and the in-game screens. The camera sees
 * 1.75 units above and below its centre (400 pixels a unit); "Spawners" is scaled 0.0025, so an
 * insect's local (x, y) is the screen point (450 + x, 700 + y). The canvases lie in the camera's
 * world at the same scale, so a UI object at (x, y) of its canvas is at that screen point too, and
 * GameScript can compare a bonus button's position with world points.
 */
using System;
using System.Linq;
using GlobalEnums;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Load builds every object as an inactive root or under one, wires GameScript and the modes by
/// field, and only then activates them, so each Awake finds its references set. The screens are
/// built in a fixed order because Modes reads FeedbackPanel, BonusPanel and TutoUI, which InGame
/// and the TutoUI canvas set on GameScript first.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// 0.0025 is 1/400, so one local unit under Spawners or on a canvas is one pixel; a body 80
	/// wide spans 80 × 0.0025 = 0.2 world units, which is 80 pixels.
	/// </summary>
	const float Scale = 0.0025f;

	public static void Load()
	{
		// The default sprite material goes to both pooled prefabs; freeze and honey go only to the
		// bonus prefab.
		Material sprite = new Material { name = "Sprites-Default" };
		Material shadow = new Material { name = "InsectShadow", color = new Color(0, 0, 0, 0.5f) };
		Material freeze = new Material { name = "Freeze", color = new Color(0.6f, 0.8f, 1f) };
		Material honey = new Material { name = "Honey", color = new Color(1f, 0.8f, 0.3f) };

		// the camera and the input
		GameObject camera = Build.Obj("Main Camera", null, typeof(Camera));
		// The tag lets Camera.main find this camera, and Device.ScreenPoint relies on Camera.main
		// to turn world points into screen points.
		camera.tag = "MainCamera";
		camera.transform.localPosition = new Vector3(0, 0, -10);
		Camera cam = camera.GetComponent<Camera>();
		// A half height of 1.75 units gives 3.5 × 400 = 1400 pixels of height, which matches the
		// 900 by 1400 background and filter images.
		cam.orthographicSize = 1.75f;
		// Both extra cameras are children of the main camera, so they follow it. They stay
		// disabled and are handed only to the Tutorial mode.
		Camera maskCam = Build.Obj("MaskCamera", camera.transform, typeof(Camera)).GetComponent<Camera>();
		Camera circleCam = Build.Obj("CircleCamera", camera.transform, typeof(Camera)).GetComponent<Camera>();
		maskCam.enabled = circleCam.enabled = false;
		// Device's Over and Pointer do nothing or fail without EventSystem.current, so this object
		// must be in the first activation.
		GameObject events = Build.Obj("EventSystem", null, typeof(EventSystem));

		// the field: the insects' and bonuses' spawners are made under "Spawners" by GameMode
		GameObject field = Build.Obj("InsectsContenair", null);
		GameObject spawners = Build.Obj("Spawners", field.transform);
		spawners.transform.localScale = new Vector3(Scale, Scale, Scale);

		// the managers the game's scripts reach through their Instance
		GameObject insectFactory = Insects(GamePrefabs.InsectPrefab(sprite, shadow));
		// (300, 640) sits next to the ig_Coins counter at (320, 640) on InGameUI. This prefab
		// becomes Coins.prefValue inside the bonus prefab.
		GameObject coinValue = GamePrefabs.CoinValue(300, 640);
		// The bomb tick prefab becomes the Landmine's tickPref, so it must exist before the bonus
		// prefab is built.
		GameObject bonusFactory = Bonuses(GamePrefabs.BonusPrefab(sprite, freeze, honey, GamePrefabs.BombTick(), coinValue));

		GameObject sfx = Build.Obj("InsectSFXManager", null);
		// The curve is the identity from (0, 0) to (1, 1).
		sfx.AddComponent<InsectSFXManager>().curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

		GameObject fx = Build.Obj("FXManager", null);
		FXManager f = fx.AddComponent<FXManager>();
		f.cam = cam;
		// Each effect is a finished prefab; only the FXManager fields reference them, and none is
		// in the activation list.
		f.void_tap = GamePrefabs.Effect("fx_void_tap");
		f.kill_insect_tap = GamePrefabs.Effect("fx_kill_insect");
		f.landmine_explosion = GamePrefabs.Effect("fx_landmine_explosion");
		f.spray_smoke = GamePrefabs.Effect("fx_spray_smoke");
		f.chrono_launch = GamePrefabs.Effect("fx_chrono_launch");
		f.megaswatter_aim = GamePrefabs.Effect("fx_megaswatter_aim");
		f.charmed = GamePrefabs.Effect("fx_charmed");
		f.honeyAera = GamePrefabs.Effect("fx_honey_aera");
		f.bloodPuddle = GamePrefabs.Effect("fx_blood_puddle");

		GameObject backgrounds = Build.Obj("BackgroundHandler", null);
		// The five sprites keep this order, from bg_kitchen to bg_picnic.
		backgrounds.AddComponent<BackgroundHandler>().backgrounds = new[] { "kitchen", "garden", "terrace", "bathroom", "picnic" }
			.Select(n => new Sprite { name = "bg_" + n }).ToArray();

		// the place behind the insects, and the pizza of Defend the Pizza
		Canvas back = WorldCanvas("BackgroundUI", cam, -1);
		Image background = Img("background", back.transform, 0, 0, 900, 1400);
		Image[] leafs = { Img("leaf_left", back.transform, -400, 500, 200, 300), Img("leaf_right", back.transform, 400, -300, 200, 300) };
		// The cardboard and the pizza sit at local y −600, which is screen y 700 − 600 = 100. They
		// stay hidden until something enables them.
		Image pizzaCardBoard = Img("pizza_cardboard", back.transform, 0, -600, 520, 300);
		Image pizza = Img("pizza", back.transform, 0, -600, 460, 260);
		pizza.enabled = pizzaCardBoard.enabled = false;
		// The filter covers the whole 900 by 1400 view but starts disabled.
		Image nightFilter = Img("NightFilter", back.transform, 0, 0, 900, 1400);
		nightFilter.color = new Color(0.1f, 0.1f, 0.3f, 0.5f);
		nightFilter.enabled = false;

		// GameRoot holds GameScript and, once Modes runs, every game mode.
		GameObject root = Build.Obj("GameRoot", null);
		GameScript gs = root.AddComponent<GameScript>();
		gs.background = background;
		gs.NightFilter = nightFilter;
		gs.leafs = leafs;

		InGame(gs, cam);
		Canvas next = WorldCanvas("NextUI", cam, 2);
		gs.NextUI = next;
		gs.nl_level = Txt("nl_level", next.transform, 0, 0, "");
		// NextUI is laid at order 2 but starts disabled.
		next.enabled = false;
		Lost(gs, cam);
		Pause(gs, cam);
		Index(gs, cam);
		// This canvas must exist before Modes, which hands gs.TutoUI to the Tutorial mode.
		Canvas tuto = WorldCanvas("TutoUI", cam, 5);
		tuto.enabled = false;
		gs.TutoUI = tuto;

		Modes(gs, cam, maskCam, circleCam, pizza, pizzaCardBoard);

		// Activate fills every tree first, then enables the roots in the order given, so GameRoot
		// comes last, after everything it references. IndexUI enters through its tree's root, the
		// IndexCanvas holder it was built under.
		Build.Activate(camera, events, field, insectFactory, bonusFactory, sfx, fx, backgrounds, back.gameObject,
			gs.InGameUI.gameObject, next.gameObject, gs.LostUI.gameObject, gs.PauseUI.gameObject, gs.IndexUI.transform.root.gameObject, tuto.gameObject, root);
		// This second batch runs after the first is active. The viewport's corner markers are
		// created under the already active InGameUI, and only the three returned roots are filled
		// here.
		Build.Activate(Parts(cam, gs.InGameUI.transform));
	}

	// ---- the factories ----

	static GameObject Insects(GameObject prefab)
	{
		GameObject g = Build.Obj("InsectFactory", null);
		InsectFactory f = g.AddComponent<InsectFactory>();
		f.InsectPrefab = prefab;
		Transform t = g.transform;
		// one setter a kind: its colours as numbered in InsectColorEnum, the night one, the body's size in pixels
		f.Fly = InsectKind("Fly", t, 70, 70, 3, typeof(InsectColorEnum.cFly));
		// For example, BigFly has a 95 by 95 body, night value 0, and its sprites named after the
		// cFuriousFly values.
		f.BigFly = InsectKind("BigFly", t, 95, 95, 0, typeof(InsectColorEnum.cFuriousFly));
		f.LadyBug = InsectKind("LadyBug", t, 75, 75, 1, typeof(InsectColorEnum.cLadyBug));
		// With no colour enum, the kind gets a single sprite named only after the kind, such as
		// "Spider".
		f.Spider = InsectKind("Spider", t, 55, 55, 0);
		f.EggSpider = InsectKind("EggSpider", t, 110, 110, 1, typeof(InsectColorEnum.cSpider));
		f.Egg = InsectKind("Egg", t, 40, 50, 0);
		f.Ant = InsectKind("Ant", t, 55, 80, 2, typeof(InsectColorEnum.cAnt));
		f.GoldenBeatle = InsectKind("GoldenBeatle", t, 95, 110, 0);
		f.Cockroach = InsectKind("Cockroach", t, 80, 115, 1, typeof(InsectColorEnum.cCockroach));
		f.Caterpillar = InsectKind("Caterpillar", t, 60, 40, 4, typeof(InsectColorEnum.cCaterpillar));
		f.Moth = InsectKind("Moth", t, 100, 90, 2, typeof(InsectColorEnum.cMoth));
		f.Cocoonpr = InsectKind("Cocoon", t, 60, 85, 0);
		f.Beatle = InsectKind("Beatle", t, 90, 105, 2, typeof(InsectColorEnum.cBeatle));
		return g;
	}

	static GameObject InsectKind(string name, Transform parent, float w, float h, int night, Type colours = null)
	{
		GameObject g = Build.Obj(name, parent);
		InsectSetter s = g.AddComponent<InsectSetter>();
		// Enum.GetValues returns values in ascending order, so an enum with values 0, 1 and 2
		// yields three "_" + name suffixes in that order. Any negative value is dropped and gets
		// no sprite.
		string[] names = colours == null ? new[] { "" } : Enum.GetValues(colours).Cast<object>().Where(v => (int)v >= 0).Select(v => "_" + v).ToArray();
		s.patterns = names.Select(n => new Sprite { name = name + n }).ToArray();
		s.nightPattern = night;
		GameObject body = Build.Obj("body", g.transform, typeof(SpriteRenderer));
		SpriteRenderer sr = body.GetComponent<SpriteRenderer>();
		// The body shows the first pattern, so patterns must never be empty; the branch above
		// always gives at least one name.
		sr.sprite = s.patterns[0];
		sr.sortingLayerName = "Insects";
		sr.sortingOrder = 1;
		body.transform.localScale = new Vector3(w, h, 1);
		return g;
	}

	static GameObject Bonuses(GameObject prefab)
	{
		GameObject g = Build.Obj("BonusFactory", null);
		BonusFactory f = g.AddComponent<BonusFactory>();
		f.BonusPrefab = prefab;
		// Coins is the only animated kind; the others pass false.
		f.Coins = BonusKind("Coins", g.transform, 60, true);
		f.Exterminator = BonusKind("Exterminator", g.transform, 110, false);
		f.Landmine = BonusKind("Landmine", g.transform, 100, false);
		f.HoneyPot = BonusKind("HoneyPot", g.transform, 100, false);
		f.Slower = BonusKind("Slower", g.transform, 100, false);
		f.Swatter = BonusKind("Swatter", g.transform, 120, false);
		return g;
	}

	/// <summary>
	/// The kind's sprite is "bonus_" + name and its clip is name + "_spin", so Coins gets
	/// bonus_Coins and Coins_spin.
	/// </summary>
	static GameObject BonusKind(string name, Transform parent, float size, bool animated)
	{
		GameObject g = Build.Obj(name, parent);
		BonusSetter s = g.AddComponent<BonusSetter>();
		s.BodySprite = new Sprite { name = "bonus_" + name };
		s.anim = new AnimationClip { name = name + "_spin" };
		s.IsAnimated = animated;
		GameObject body = Build.Obj("body", g.transform, typeof(SpriteRenderer));
		body.GetComponent<SpriteRenderer>().sprite = s.BodySprite;
		body.GetComponent<SpriteRenderer>().sortingLayerName = "Bonus";
		body.transform.localScale = new Vector3(size, size, 1);
		return g;
	}

	// ---- the screens ----

	static void InGame(GameScript gs, Camera cam)
	{
		Canvas c = WorldCanvas("InGameUI", cam, 1);
		gs.InGameUI = c;
		Transform t = c.transform;
		// Local (−390, 640) is screen (60, 1340), the top-left corner of the 900 by 1400 view.
		Button pause = Btn("btn_pause", t, -390, 640, gs.PauseGame);
		Img("icn_pause", pause.transform, 0, 0, 60, 60);
		gs.ig_ScoreText = Txt("ig_ScoreText", t, -120, 640, "");
		Img("icn_coins", t, 220, 640, 50, 50);
		gs.ig_Coins = Txt("ig_Coins", t, 320, 640, "0");
		// The top bar's move-in starts at local y 800, which is screen 1500. That is above the
		// 1400-pixel top, so the bar enters from off screen.
		gs.anim_ui = Build.Ui("top_bar", t, 0, 640, 900, 120, typeof(GEAnim)).GetComponent<GEAnim>();
		gs.anim_ui.m_MoveIn.BeginPos = new Vector3(0, 800, 0);

		// the mode's feedback: the goal icon, the gauge (Invasion's count, the time, the pizza's life) and its label
		gs.FeedbackPanel = Build.Ui("FeedbackPanel", t, 0, 560, 700, 60);
		Transform fp = gs.FeedbackPanel.transform;
		Img("icn_goal", fp, -320, 0, 50, 50);
		Img("gauge_bg", fp, 20, 0, 560, 30);
		// The bar's pivot is its left edge, at −260. The background is 560 wide and centred at 20,
		// so it also starts at 20 − 280 = −260, and the two line up on the left.
		Image bar = Img("gauge_bar", fp, 20, 0, 560, 30);
		((RectTransform)bar.transform).pivot = new Vector2(0, 0.5f);
		bar.transform.localPosition = new Vector3(-260, 0, 0);
		Txt("gauge_label", fp, 20, 0, "");

		// the bonuses, dragged from their buttons along the bottom, below where insects eat the pizza (screen y 100)
		gs.BonusPanel = (RectTransform)Build.Ui("BonusPanel", t, 0, -660, 900, 80).transform;
		BonusSlot(gs.BonusPanel, "btn_honeypot", -300, eBonusType.HoneyPot, 20);
		BonusSlot(gs.BonusPanel, "btn_landmine", -100, eBonusType.Landmine, 50);
		BonusSlot(gs.BonusPanel, "btn_slowtime", 100, eBonusType.SlowTime, 50);
		BonusSlot(gs.BonusPanel, "btn_spray", 300, eBonusType.ExterminatorSpray, 100);

		gs.comboUI = GamePrefabs.Combo();

		// the level and achievement banner
		GameObject notif = Build.Ui("notif", t, 0, 300, 700, 100, typeof(Text), typeof(GEAnim));
		NotificationsScript n = notif.AddComponent<NotificationsScript>();
		n.notifText = notif.GetComponent<Text>();
		n.notifAnim = notif.GetComponent<GEAnim>();
		n.notifAnim.m_MoveIn.BeginPos = new Vector3(0, 800, 0);
	}

	static void BonusSlot(Transform panel, string name, float x, eBonusType type, int price)
	{
		// The collider matches the slot's 160 by 80 rect, so the slot's whole rect has collider
		// coverage.
		GameObject g = Build.Ui(name, panel, x, 0, 160, 80, typeof(Image), typeof(BoxCollider2D));
		g.GetComponent<BoxCollider2D>().size = new Vector2(160, 80);
		BonusButton b = g.AddComponent<BonusButton>();
		b.type = type;
		b.price = price;
		Img("icn_bonus", g.transform, -30, 0, 70, 70).sprite = new Sprite { name = "icn_" + type };
		// Substring(4) drops "btn_", so btn_honeypot's price text is named price_honeypot. Every
		// slot name must therefore start with a four-character prefix.
		b.txt_count = Txt("price_" + name.Substring(4), g.transform, 40, 0, price.ToString());
	}

	static void Lost(GameScript gs, Camera cam)
	{
		Canvas c = WorldCanvas("LostUI", cam, 3);
		gs.LostUI = c;
		Transform t = c.transform;
		// The backdrop's move-in begins where it rests, so only its fade-in shows.
		GameObject bg = Build.Ui("lost_bg", t, 0, 0, 900, 1400, typeof(Image), typeof(GEAnim));
		GEAnim fade = bg.GetComponent<GEAnim>();
		fade.m_MoveIn.BeginPos = Vector3.zero;
		fade.m_FadeIn.Enable = true;
		bg.GetComponent<Image>().color = new Color(47f / 255f, 52f / 255f, 92f / 255f, 0.9f);

		// The score panel enters from 1400 pixels above, one full screen height, and the button
		// panel below enters from 1400 under.
		GameObject score = Build.Ui("pnl_lost_score", t, 0, 300, 700, 600, typeof(GEAnim));
		score.GetComponent<GEAnim>().m_MoveIn.BeginPos = new Vector3(0, 1400, 0);
		gs.ls_ScoreText = Txt("ls_ScoreText", score.transform, 0, 220, "");
		gs.ls_ScoreText.gameObject.AddComponent<TextIncrementAnim>();
		gs.ls_KilledText = Txt("ls_KilledText", score.transform, 0, 160, "");
		gs.ls_KilledText.gameObject.AddComponent<TextIncrementAnim>();
		Img("icn_lost_coins", score.transform, -60, 100, 50, 50);
		gs.ls_CollectedCoins = Txt("ls_CollectedCoins", score.transform, 40, 100, "0");
		gs.ls_CollectedCoins.gameObject.AddComponent<TextIncrementAnim>();
		gs.UnlockedPanel = Build.Ui("UnlockedPanel", score.transform, 0, 30, 650, 80, typeof(Image));
		gs.ls_UnlockedText = Txt("ls_UnlockedText", gs.UnlockedPanel.transform, 0, 0, "");
		gs.ls_BonusCoins = Txt("ls_BonusCoins", gs.UnlockedPanel.transform, 260, 0, "+100");
		// The unlock line starts hidden.
		gs.UnlockedPanel.SetActive(false);
		// The three achievement rows are 90 pixels apart, from y −60 down to −240 in the score
		// panel.
		gs.lostAchievItem = new[]
		{
			Achievement("lost_achiev0", score.transform, -60),
			Achievement("lost_achiev1", score.transform, -150),
			Achievement("lost_achiev2", score.transform, -240),
		};

		GameObject buttons = Build.Ui("pnl_lost_buttons", t, 0, -350, 800, 300, typeof(GEAnim));
		buttons.GetComponent<GEAnim>().m_MoveIn.BeginPos = new Vector3(0, -1400, 0);
		Btn("btn_retry", buttons.transform, 0, 60, gs.Retry);
		Btn("btn_lost_menu", buttons.transform, -250, 60, gs.ReturnMenu);
		Btn("btn_lost_index", buttons.transform, 250, 60, gs.GoToIndex);
		// The lambda calls ViewUnityAds with false, because a persistent call takes no argument.
		gs.adsButton = Btn("btn_lost_video", buttons.transform, 0, -80, () => gs.ViewUnityAds(false));
		gs.icnAds = Img("icn_video", gs.adsButton.transform, 0, 0, 60, 60);

		// The animations are kept in order: backdrop, score panel, then buttons.
		gs.ls_anims = new[] { fade, score.GetComponent<GEAnim>(), buttons.GetComponent<GEAnim>() };
		c.enabled = false;
	}

	static void Pause(GameScript gs, Camera cam)
	{
		Canvas c = WorldCanvas("PauseUI", cam, 4);
		gs.PauseUI = c;
		Transform t = c.transform;
		gs.pausePattern = Img("pausePattern", t, 0, 0, 900, 1400);

		GameObject panel = Build.Ui("pnl_pause", t, 0, 150, 800, 800, typeof(Image), typeof(GEAnim));
		panel.GetComponent<GEAnim>().m_MoveIn.BeginPos = new Vector3(0, 1400, 0);
		gs.pMode = Txt("pMode", panel.transform, 0, 330, "");
		gs.pLevel = Txt("pLevel", panel.transform, 0, 270, "");
		gs.achievItem = new[]
		{
			Achievement("pause_achiev0", panel.transform, 150),
			Achievement("pause_achiev1", panel.transform, 60),
			Achievement("pause_achiev2", panel.transform, -30),
		};

		GameObject buttons = Build.Ui("pnl_pause_buttons", t, 0, -450, 800, 200, typeof(GEAnim));
		buttons.GetComponent<GEAnim>().m_MoveIn.BeginPos = new Vector3(0, -1400, 0);
		// Resume calls the same GameScript method as the top bar's btn_pause.
		Btn("btn_resume", buttons.transform, 0, 0, gs.PauseGame);
		Btn("btn_pause_menu", buttons.transform, -250, 0, gs.ReturnMenu);
		Button index = Btn("btn_pause_index", buttons.transform, 250, 0, gs.GoToIndex);
		// the "new" mark on the index button
		gs.icnNotif = new[] { Img("icn_notif_index", index.transform, 60, 30, 30, 30).gameObject };

		gs.pAnims = new[] { panel.GetComponent<GEAnim>(), buttons.GetComponent<GEAnim>() };
		c.enabled = false;
	}

	// the index of the insects and achievements, a canvas of its own, shown over pause and lost
	static void Index(GameScript gs, Camera cam)
	{
		// The holder and IndexUI's own canvas both sort at 6. Device.Find sees IndexUI objects
		// only while every canvas above them is enabled, and this one starts disabled.
		Canvas holder = WorldCanvas("IndexCanvas", cam, 6);
		IndexScript index = IndexBuilder.Build("IndexUI", holder.transform, gs.BackFromIndex);
		GameObject g = index.gameObject;
		// Each of the three components is added only when IndexBuilder has not already put it on
		// the object, so none is doubled.
		foreach (Type t in new[] { typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster) })
			if (g.GetComponent(t) == null) g.AddComponent(t);
		Canvas c = g.GetComponent<Canvas>();
		c.renderMode = RenderMode.ScreenSpaceCamera;
		c.worldCamera = cam;
		c.sortingOrder = 6;
		gs.IndexUI = c;
		c.enabled = false;
	}

	// ---- the modes on GameRoot, off until GameScript picks one ----

	static void Modes(GameScript gs, Camera cam, Camera maskCam, Camera circleCam, Image pizza, Image pizzaCardBoard)
	{
		GameObject root = gs.gameObject;
		Transform fp = gs.FeedbackPanel.transform;
		// These lookups depend on the child names InGame gives the feedback panel; a renamed child
		// makes Find return null and the GetComponent call throw.
		Image goal = fp.Find("icn_goal").GetComponent<Image>();
		Image bar = fp.Find("gauge_bar").GetComponent<Image>();
		Image barBg = fp.Find("gauge_bg").GetComponent<Image>();
		Text label = fp.Find("gauge_label").GetComponent<Text>();

		// All five modes share one label, bar and goal icon, so only one mode should be enabled at
		// a time.
		Invasion inv = root.AddComponent<Invasion>();
		inv.scoreLabel = label;
		inv.percentageBar = bar;
		inv.percentageBar2 = barBg;
		inv.bg = gs.background;

		TimeAttack ta = root.AddComponent<TimeAttack>();
		ta.scoreLabel = label;
		ta.timeBar = bar;
		ta.percentageBar2 = barBg;

		DefendThePizza dtp = root.AddComponent<DefendThePizza>();
		dtp.scoreLabel = label;
		dtp.pizzaLifeBar = bar;
		dtp.pizza = pizza;
		dtp.pizzaCardBoard = pizzaCardBoard;

		FreeStyle free = root.AddComponent<FreeStyle>();
		free.scoreLabel = label;
		free.percentageBar = bar;
		free.percentageBar2 = barBg;
		free.icon = goal;

		Tutorial tuto = root.AddComponent<Tutorial>();
		tuto.scoreLabel = label;
		tuto.percentageBar = bar;
		tuto.percentageBar2 = barBg;
		tuto.icon = goal;
		tuto.tutoUI = gs.TutoUI;
		tuto.thisCam = cam;
		tuto.mask_camera = maskCam;
		tuto.circleCam = circleCam;
		Transform t = gs.TutoUI.transform;
		// The round mask is a SpriteRenderer object on TutoUI and starts inactive.
		tuto.round_mask = Build.Obj("round_mask", t, typeof(SpriteRenderer)).AddComponent<SpriteDeformee>();
		tuto.round_mask.gameObject.SetActive(false);
		tuto.cursor = Img("cursor", t, 0, 0, 80, 100);
		tuto.cursor.gameObject.AddComponent<CursorAnim>();
		tuto.cursor.enabled = false;
		tuto.pluscoins = Txt("pluscoins", t, 320, 580, "");
		// The move-in begins at (320, 640), the ig_Coins point. Both canvases share the camera and
		// scale, so it starts at the counter's screen point.
		tuto.pluscoins.gameObject.AddComponent<GEAnim>().m_MoveIn.BeginPos = new Vector3(320, 640, 0);
		tuto.pluscoins.enabled = false;
		Transform bonuses = gs.BonusPanel;
		// The names must match those given by BonusSlot.
		tuto.btn_1 = bonuses.Find("btn_honeypot").gameObject;
		tuto.btn_2 = bonuses.Find("btn_landmine").gameObject;
		tuto.btn_3 = bonuses.Find("btn_slowtime").gameObject;
		tuto.btn_4 = bonuses.Find("btn_spray").gameObject;

		// Icons pair with modes by index, so the two arrays must stay the same length and in the
		// same order.
		string[] icons = { "icn_invasion", "icn_timeattack", "icn_pizza", "icn_freestyle", "icn_tutorial" };
		GameMode[] modes = { inv, ta, dtp, free, tuto };
		for (int i = 0; i < modes.Length; i++)
		{
			modes[i].icn_goal = goal;
			modes[i].icn = new Sprite { name = icons[i] };
			// Every mode starts disabled.
			modes[i].enabled = false;
		}
	}

	// ---- the small parts: the frame time, the viewport camera, a recoloured sprite ----

	static GameObject[] Parts(Camera cam, Transform ui)
	{
		GameObject fps = Build.Obj("FPSDisplay", null, typeof(FPSDisplay));

		// fitted to the field between the top bar and the bonus buttons, at the main camera's scale
		GameObject view = Build.Obj("ViewportCamera", null, typeof(Camera));
		UIViewport v = view.AddComponent<UIViewport>();
		v.sourceCamera = cam;
		// The corners (−450, 580) and (450, −550) are screen points (0, 1280) and (900, 150),
		// zero-sized markers that bound the field.
		v.topLeft = Build.Ui("field_top_left", ui, -450, 580, 0, 0).transform;
		v.bottomRight = Build.Ui("field_bottom_right", ui, 450, -550, 0, 0).transform;
		v.fullSize = cam.orthographicSize;

		// its magenta pixels turn cyan at start
		Texture2D tex = new Texture2D(2, 2) { name = "swap" };
		// Pixels (0, 0) and (1, 1) are magenta and (1, 0) is white; (0, 1) is never set.
		tex.SetPixel(0, 0, Color.magenta);
		tex.SetPixel(1, 1, Color.magenta);
		tex.SetPixel(1, 0, Color.white);
		GameObject swap = Build.Obj("ColorSwap", null, typeof(SpriteRenderer));
		ColorSwap c = swap.AddComponent<ColorSwap>();
		c.sp = swap.GetComponent<SpriteRenderer>();
		// The sprite covers the whole 2 by 2 texture, with its pivot at the bottom-left corner.
		c.sp.sprite = Sprite.Create(tex, new Rect(0, 0, 2, 2), Vector2.zero);
		c.mask1 = Color.magenta;
		return new[] { fps, view, swap };
	}

	// ---- helpers ----

	// a screen canvas drawn by the camera, laid in its world at one pixel a 0.0025 unit
	static Canvas WorldCanvas(string name, Camera cam, int order)
	{
		// With no parent, Build.Canvas returns an inactive root, so the canvas waits for Load's
		// Activate.
		Canvas c = Build.Canvas(name, null, false, Scale);
		c.worldCamera = cam;
		c.sortingOrder = order;
		return c;
	}

	/// <summary>
	/// Every text built here is 200 by 50.
	/// </summary>
	static Text Txt(string name, Transform parent, float x, float y, string text)
	{
		return Build.Label(name, parent, x, y, 200, 50, text);
	}

	/// <summary>
	/// Every button built here is 160 by 80 and carries the click as a persistent call.
	/// </summary>
	static Button Btn(string name, Transform parent, float x, float y, UnityAction onClick)
	{
		return Build.Btn(name, parent, x, y, 160, 80, onClick);
	}

	static AchievementItem Achievement(string name, Transform parent, float y)
	{
		GameObject g = Build.Ui(name, parent, 0, y, 700, 80);
		AchievementItem a = g.AddComponent<AchievementItem>();
		a.icn_star = Img(name + "_star", g.transform, -310, 0, 50, 50);
		a.desc = Txt(name + "_desc", g.transform, -20, 0, "");
		// The coins panel, the insect image and the check mark all share the spot x 290 on the
		// row.
		a.coinsPanel = Build.Ui(name + "_coins", g.transform, 290, 0, 110, 60, typeof(Image));
		a.coinsQT = Txt(name + "_coinsQT", a.coinsPanel.transform, 0, 0, "");
		a.insect = Img(name + "_insect", g.transform, 290, 0, 60, 60);
		a.checkMark = Img(name + "_check", g.transform, 290, 0, 50, 50);
		return a;
	}
}
