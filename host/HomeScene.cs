/*
 * The "Home" scene: the menus. HomeScript and its seven pages (home, mode select, launcher, quit,
 * settings, index, game center) on an overlay canvas, each page with its background layer (a canvas
 * with a mask and an animator) and the GEAnims that move its parts in and out; the MenuButtons, the
 * app of the day, the banner's placeholder, the event system and the camera.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Kind = MenuButton.buttonType;
using static Build;

public static class HomeScene
{
	/// <summary>
	/// Shared by every text Label makes in this class; Load sets it before any page is built, so
	/// Label must not run before that line.
	/// </summary>
	static FontPicker fonts;

	public static void Load()
	{
		// These objects, the font manager and the canvas are handed together to Build.Activate as
		// the last step of Load.
		GameObject camera = Build.Obj("Main Camera", null, typeof(Camera));
		camera.tag = "MainCamera";
		GameObject events = Build.Obj("EventSystem", null, typeof(EventSystem));
		GameObject appOfDay = Build.Obj("AppOfTheDay", null, typeof(AppOfTheDayU5));

		Canvas canvas = Build.Canvas("HomeUI", null, true);
		Transform ui = canvas.transform;
		fonts = canvas.gameObject.AddComponent<FontPicker>();
		fonts.defaultFont = new Font { name = "Font" };
		fonts.specials = new List<FontPicker.SpecialCase> { new FontPicker.SpecialCase { lang = SystemLanguage.Thai, font = new Font { name = "Font_Thai" } } };
		// The object LoadingScene.Fonts returns is not parented here; it goes to Build.Activate
		// with the others at the end.
		GameObject fontManager = LoadingScene.Fonts();
		HomeScript home = canvas.gameObject.AddComponent<HomeScript>();

		// The order of these calls matters: ModeSelect looks up "btn_play" among homePage.anims,
		// which HomePage fills, and Launcher reads home.uiModeSelect and its TransitionManager,
		// which ModeSelect sets.
		home.uiHomeObject = HomeObject(home, ui);
		HomeScript.AnimArray homePage = HomePage(home, ui);
		HomeScript.AnimArray modes = ModeSelect(home, ui, homePage.anims);
		HomeScript.AnimArray launcher = Launcher(home, ui);
		HomeScript.AnimArray quit = Quit(home, ui);
		HomeScript.AnimArray settings = Settings(home, ui);

		// The index is built with the name "Index", so IndexBuilder puts its tabs and pages
		// straight under its root; its back button calls home.Back.
		IndexScript index = IndexBuilder.Build("Index", ui, () => home.Back());
		home.uiIndex = index.gameObject;
		// The index's layer gets no anims here; the loop below fills them with every GEAnim under
		// the index.
		HomeScript.AnimArray indexPage = Layer(home.uiIndex, "bg_index_layer");

		HomeScript.AnimArray gameCenter = GameCenter(home, ui);
		home.uiIOSGameCenter = Build.Ui("IOSGameCenter", ui, 0, 0, 900, 1400);
		// The same order also sets home.bgs below: entry k of bgs is the background of entry k of
		// animsArray.
		home.animsArray = new[] { homePage, modes, launcher, quit, settings, indexPage, gameCenter };
		foreach (HomeScript.AnimArray a in home.animsArray)
		{
			// Transform.Find with a plain name looks only at direct children of the canvas, so
			// each page name set by Layer must be unique there.
			GameObject page = ui.Find(a.ui).gameObject;
			// Only the index's entry is still null at this point; the game center's empty array is
			// not null, so it stays empty. The assignment sticks because AnimArray must be a class
			// for it to compile.
			if (a.anims == null) a.anims = page.GetComponentsInChildren<GEAnim>(true);
			// Only the home page starts active; every other page in the array starts hidden.
			// HomeObject and IOSGameCenter are not in the array, so they are not touched.
			page.SetActive(page == home.uiHomePage);
		}
		// Each RectTransform comes from the Canvas on a page's background layer, not from the page
		// itself.
		home.bgs = home.animsArray.Select(a => a.bg_layer.GetComponent<RectTransform>()).ToArray();

		// The list runs pizza, invasion, freestyle, time attack, mix, so the number in each key
		// does not follow its place in the list. The mode buttons are built in a different order.
		home.layouts = new[]
		{
			Layout("res_mode1", "pizza"),
			Layout("res_mode2", "invasion"),
			Layout("res_mode5", "freestyle"),
			Layout("res_mode3", "timeattack"),
			Layout("res_mode4", "mix"),
		};

		// The canvas is 1400 tall (y from -700 to 700), so a 100-tall banner at -650 covers the
		// strip from -700 to -600 at the bottom.
		GameObject banner = Build.Ui("AdsBanner", ui, 0, -650, 900, 100, typeof(Image));
		AdsSprite ads = banner.AddComponent<AdsSprite>();
		ads.position = PluginProps.AdUserPos.BOTTOM;
		ads.type = PluginProps.AdUserType.BANNER;
		ads.rectTr = (RectTransform)banner.transform;

		Build.Activate(fontManager, camera, events, canvas.gameObject, appOfDay);
	}

	/// <summary>
	/// Each call makes one launcher layout: for example, Layout("res_mode1", "pizza") gives the
	/// description key "res_mode1_desc" and sprites named "icn_pizza" and "bg_pizza". All modes
	/// share the same position, pivot and ratio.
	/// </summary>
	static HomeScript.LaunchLayout Layout(string key, string mode)
	{
		return new HomeScript.LaunchLayout
		{
			mode_name = key,
			description = key + "_desc",
			icn_mode = new Sprite { name = "icn_" + mode },
			bg = new Sprite { name = "bg_" + mode },
			pos = new Vector3(0, 380, 0),
			pivot = new Vector2(0.5f, 0.5f),
			ratio = 1,
		};
	}

	// ---- the pages ----

	static GameObject HomeObject(HomeScript home, Transform ui)
	{
		// HomeObject is full size and sits beside the pages rather than inside any of them; the
		// cheese at y -700 is centred on the bottom edge.
		GameObject g = IndexBuilder.Full("HomeObject", ui);
		Img("logo", g.transform, 0, 450, 700, 300);
		home.cheese = Img("cheese", g.transform, 0, -700, 900, 200).rectTransform;
		return g;
	}

	static HomeScript.AnimArray HomePage(HomeScript home, Transform ui)
	{
		GameObject page = Page("HomePage", ui);
		home.uiHomePage = page;
		Transform p = page.transform;
		HomeScript.AnimArray layer = Layer(page, "bg_home");

		// The coin panel starts 200 above its place, at (300, 840), which is past the top edge at
		// 700.
		GameObject coins = Moves(Img("pnl_coins", p, 300, 640, 240, 80), 0, 200, 0).gameObject;
		home.coins_count = Label("coins_count", coins.transform, 20, 0, 180, 60);

		// The records panel comes in from 700 to the left after a delay of 1.
		Transform records = Moves(Img("pnl_records", p, -220, 380, 400, 280), -700, 0, 1).transform;
		home.recordPizza = Label("recordPizza", records, 0, 90, 380, 60);
		home.recordInvasion = Label("recordInvasion", records, 0, 30, 380, 60);
		home.recordSurvival = Label("recordSurvival", records, 0, -30, 380, 60);
		home.recordMix = Label("recordMix", records, 0, -90, 380, 60);

		// The main buttons rise from 1400 below their places. Delays 0 to 3 stagger them row by
		// row.
		Moves(Btn("btn_play", p, 0, 100, 420, 180, () => home.GoToModeSelect(), Kind.NavigationButtons), 0, -1400, 0);
		Button index = Moves(Btn("btn_index", p, 0, -130, 300, 140, () => home.GoToIndex(), Kind.NavigationButtons), 0, -1400, 1);
		// A single "new" mark sits on the index button's top right corner.
		home.IndexVignettes = new[] { Img("icn_index_new", index.transform, 130, 50, 80, 40).gameObject };
		Moves(Btn("btn_moregames", p, -300, -360, 140, 140, null, Kind.MoreGames), 0, -1400, 2);
		Moves(Btn("btn_othergames", p, -100, -360, 140, 140, null, Kind.OtherGames), 0, -1400, 2);
		Moves(Btn("btn_facebook", p, 100, -360, 140, 140, null, Kind.Facebook), 0, -1400, 2);
		Moves(Btn("btn_share", p, 300, -360, 140, 140, null, Kind.Share), 0, -1400, 2);
		Moves(Btn("btn_settings", p, -300, -560, 140, 140, () => home.GoToSettings(), Kind.NavigationButtons), 0, -1400, 3);
		Button gc = Moves(Btn("btn_gamecenter", p, 300, -560, 140, 140, () => home.GoToGameCenter(), Kind.OnSameScreenButtons), 0, -1400, 3);
		// The game center button carries both icons; each one is kept on just one platform.
		OnlyOn(Img("icn_gpgs", gc.transform, 0, 0, 100, 100), RuntimePlatform.Android);
		OnlyOn(Img("icn_ios_gamecenter", gc.transform, 0, 0, 100, 100), RuntimePlatform.IPhonePlayer);

		Button app = Moves(Btn("btn_appofday", p, 300, 380, 200, 200, null, Kind.AppOfDay), 700, 0, 1);
		GameObject icon = Build.Ui("icn_appofday", app.transform, 0, 0, 180, 180, typeof(RawImage));
		// The app of the day icon starts with its RawImage disabled; the AppOfTheDayTexture added
		// next sits on the same object.
		icon.GetComponent<RawImage>().enabled = false;
		icon.AddComponent<AppOfTheDayTexture>();

		// Collected only after every Moves call above; the true argument also takes parts that are
		// inactive.
		layer.anims = page.GetComponentsInChildren<GEAnim>(true);
		return layer;
	}

	static HomeScript.AnimArray ModeSelect(HomeScript home, Transform ui, GEAnim[] homeAnims)
	{
		GameObject page = Page("ModeSelect", ui);
		home.uiModeSelect = page;
		Transform p = page.transform;
		HomeScript.AnimArray layer = Layer(page, "bg_modes");

		// The buttons come in from 900 to the right, 0.5 apart: at 0, 0.5, 1, 1.5 and 2.
		Button[] buttons =
		{
			ModeButton("btn_pizza", p, 420, "res_mode1", () => home.SelectDefendThePizza()),
			ModeButton("btn_invasion", p, 210, "res_mode2", () => home.SelectInvasion()),
			ModeButton("btn_timeattack", p, 0, "res_mode3", () => home.SelectTimeAttack()),
			ModeButton("btn_mix", p, -210, "res_mode4", () => home.SelectMixMode()),
			ModeButton("btn_freestyle", p, -420, "res_mode5", () => home.SelectFreeStyle()),
		};
		for (int i = 0; i < buttons.Length; i++) Moves(buttons[i], 900, 0, i * 0.5f);
		// A null kind gives the back button no MenuButton.
		Button back = Moves(Btn("back_modes", p, -380, 620, 120, 120, () => home.Back(), null), -300, 0, 0);
		page.AddComponent<testenable>();

		// the mode buttons move in as Play opens the page and out as its Back leaves it, by the TransitionManager only
		TransitionManager transition = page.AddComponent<TransitionManager>();
		transition.ButtonsMode = buttons.Select(b => b.GetComponent<GEAnim>()).ToArray();
		transition.AnimToPlay = homeAnims;
		// First throws if no GEAnim named "btn_play" is in homeAnims, so HomePage must build that
		// button with Moves. The button then calls both home.GoToModeSelect and the
		// TransitionManager.
		homeAnims.First(a => a.name == "btn_play").GetComponent<Button>().onClick.persistentCalls.Add(transition.GoToModeSelect);
		back.onClick.persistentCalls.Add(transition.BackFromSelectMode);

		layer.anims = page.GetComponentsInChildren<GEAnim>(true).Except(transition.ButtonsMode).ToArray();
		return layer;
	}

	static Button ModeButton(string name, Transform page, float y, string key, UnityAction select)
	{
		Button b = Btn(name, page, 0, y, 600, 170, select, Kind.NavigationButtons);
		// Substring(4) drops the four-character prefix, so "btn_pizza" gets the text "txt_pizza".
		// A name shorter than four characters would throw.
		Label("txt_" + name.Substring(4), b.transform, 0, 0, 560, 80, TextManager.translate[key]);
		return b;
	}

	static HomeScript.AnimArray Launcher(HomeScript home, Transform ui)
	{
		GameObject page = Page("Launcher", ui);
		home.uiLauncher = page;
		Transform p = page.transform;
		HomeScript.AnimArray layer = Layer(page, "bg_launcher");
		LauncherScript ls = page.AddComponent<LauncherScript>();

		// The mode's background covers the whole 900 by 1400 page, and its slide starts 1400
		// below.
		ls.background = Img("bg_mode", p, 0, 0, 900, 1400);
		// the mode's background slides up as a mode button opens the launcher
		BGAnim slide = ls.background.gameObject.AddComponent<BGAnim>();
		slide.rt = ls.background.rectTransform;
		slide.startPos = new Vector3(0, -1400, 0);
		// This line needs ModeSelect to have run first: otherwise home.uiModeSelect is null and
		// this line throws.
		foreach (GEAnim mode in home.uiModeSelect.GetComponent<TransitionManager>().ButtonsMode)
			mode.GetComponent<Button>().onClick.persistentCalls.Add(slide.LaunchAnim);
		ls.icn_mode = Img("icn_mode", p, 0, 380, 300, 300);
		ls.icn_mode.gameObject.AddComponent<AspectRatioFitter>();
		// The mode's name drops in from 300 above. The description and best score come in from 900
		// to the right after 0.5.
		ls.mode_name = Moves(Label("mode_name", p, 0, 600, 700, 80), 0, 300, 0);
		ls.mode_desc = Moves(Label("mode_desc", p, 0, 190, 760, 120), 900, 0, 0.5f);
		ls.best_score = Moves(Label("best_score", p, 0, 100, 600, 60), 900, 0, 0.5f);

		Button level = Moves(Btn("btn_level", p, 0, 0, 500, 100, () => ls.ShowScrollView(), Kind.OnSameScreenButtons), -900, 0, 1);
		ls.current_level_l = Label("current_level_l", level.transform, 0, 0, 460, 80);

		ls.achievpnl = Moves(Build.Ui("achievpnl", p, 0, -230, 780, 300, typeof(Image)), -900, 0, 1.5f);
		ls.achievements = new AchievementItem[3];
		// The three lines sit at y 100, 0 and -100, inside the 300-tall panel.
		for (int i = 0; i < 3; i++)
			ls.achievements[i] = HomePrefabs.AchievementLine("achiev_" + i, ls.achievpnl.transform, 0, 100 - 100 * i);
		// The "no more achievements" text sits in the same place as the achievement panel and
		// starts disabled.
		ls.allAchievtxt = Label("allAchievtxt", p, 0, -230, 700, 80, TextManager.translate["res_noMoreAchiev"]);
		ls.allAchievtxt.enabled = false;

		ls.adsButton = Moves(Btn("btn_video", p, -250, -470, 240, 120, () => ls.ViewUnityAds(), Kind.OnSameScreenButtons), 0, -900, 2);
		ls.icnButton = Img("icn_video", ls.adsButton.transform, -80, 0, 60, 60);
		ls.pnl_buttonAds = Img("pnl_buttonAds", ls.adsButton.transform, 30, 0, 140, 100).gameObject;
		// This panel rises from 300 below inside the video button.
		ls.pnl_buttonWAds = Moves(Img("pnl_buttonWAds", ls.adsButton.transform, 30, 0, 140, 100), 0, -300, 0).gameObject;
		ls.icn_gold2x = Moves(Img("icn_gold2x", p, 250, -470, 160, 120), 0, -900, 2).gameObject;
		// ls.anims holds just these two GEAnims; both are also in the page's layer.anims collected
		// below.
		ls.anims = new[] { ls.icn_gold2x.GetComponent<GEAnim>(), ls.pnl_buttonWAds.GetComponent<GEAnim>() };

		Moves(Btn("btn_launch", p, 0, -610, 400, 140, () => home.LoadGame(), Kind.NavigationButtons), 0, -900, 2.5f);
		Moves(Btn("back_launcher", p, -380, 620, 120, 120, () => home.Back(), null), -300, 0, 0);

		// the level grid: LevelSelectScript rows under vertical_layout, whose parent scrolls
		ls.uiLevelSelect = Build.Ui("LevelSelect", p, 0, 0, 900, 1400, typeof(Image));
		Transform select = ls.uiLevelSelect.transform;
		ls.current_level_s = Label("current_level_s", select, 0, 600, 600, 80);
		// The Mask clips the rows to the 640 by 1000 window.
		GameObject scroll = Build.Ui("LevelScroll", select, 0, 0, 640, 1000, typeof(Image), typeof(Mask));
		ScrollRect sr = scroll.AddComponent<ScrollRect>();
		sr.horizontal = false;
		sr.viewport = (RectTransform)scroll.transform;
		// as tall as its 31 rows of 100, as its ContentSizeFitter makes it
		ls.vertical_layout = (RectTransform)Build.Ui("vertical_layout", scroll.transform, 0, 0, 600, 3100).transform;
		// With anchors and pivot at the top centre, the content hangs from the window's top edge
		// and grows downward. A zero position starts the list scrolled to the top.
		ls.vertical_layout.anchorMin = ls.vertical_layout.anchorMax = ls.vertical_layout.pivot = new Vector2(0.5f, 1);
		ls.vertical_layout.anchoredPosition = Vector2.zero;
		sr.content = ls.vertical_layout;
		// The arrows sit at y 400 and -400, inside the window's range of -500 to 500. Neither has
		// an onClick of its own: ScrollButton gets the ScrollRect and the direction.
		ScrollButton(Btn("btn_scroll_up", select, 380, 400, 100, 100, null, null), sr, true);
		ScrollButton(Btn("btn_scroll_down", select, 380, -400, 100, 100, null, null), sr, false);
		Btn("btn_level_close", select, -380, 620, 120, 120, () => ls.HideScrolLView(), Kind.Close);
		// The grid starts hidden; the level button calls ShowScrollView and the close button calls
		// HideScrolLView.
		ls.uiLevelSelect.SetActive(false);
		ls.level_element = HomePrefabs.LevelRow();

		layer.anims = page.GetComponentsInChildren<GEAnim>(true);
		return layer;
	}

	static void ScrollButton(Button b, ScrollRect scroll, bool up)
	{
		ScrollButton s = b.gameObject.AddComponent<ScrollButton>();
		s.scroll = scroll;
		s.UpButton = up;
	}

	static HomeScript.AnimArray Quit(HomeScript home, Transform ui)
	{
		GameObject page = Page("Quit", ui);
		home.uiQuit = page;
		HomeScript.AnimArray layer = Layer(page, "bg_quit");
		// The Yes button has no onClick action, only the QuitYes MenuButton. The No button calls
		// home.Back.
		Button yes = Moves(Btn("quit_yes", page.transform, -160, -100, 240, 120, null, Kind.QuitYes), 0, -900, 0);
		Label("txt_quit_yes", yes.transform, 0, 0, 200, 80, TextManager.translate["res_quit_yes"]);
		Button no = Moves(Btn("quit_no", page.transform, 160, -100, 240, 120, () => home.Back(), null), 0, -900, 0.5f);
		Label("txt_quit_no", no.transform, 0, 0, 200, 80, TextManager.translate["res_quit_no"]);
		layer.anims = page.GetComponentsInChildren<GEAnim>(true);
		return layer;
	}

	static HomeScript.AnimArray Settings(HomeScript home, Transform ui)
	{
		GameObject page = Page("Settings", ui);
		home.uiSetting = page;
		Transform p = page.transform;
		HomeScript.AnimArray layer = Layer(page, "bg_settings");
		SettingsScript s = page.AddComponent<SettingsScript>();

		// The listeners ignore the toggle's new value v and just call ToggleMusic or ToggleSound.
		s.toggle_music = Moves(Switch("toggle_music", p, -160, 420, v => s.ToggleMusic()), 900, 0, 0);
		s.toggle_sound = Moves(Switch("toggle_sound", p, 160, 420, v => s.ToggleSound()), 900, 0, 0.5f);
		Button blood = Moves(Btn("btn_blood", p, 0, 180, 300, 140, () => s.OpenColor(), Kind.OnSameScreenButtons), 900, 0, 1);
		s.selected_blood = Img("selected_blood", blood.transform, 0, 0, 100, 100);

		s.uiSelectColor = Build.Ui("SelectColor", p, 0, 180, 860, 300, typeof(Image));
		Transform colors = s.uiSelectColor.transform;
		// The colours and names are matched by index. The loop runs to names.Length, so values
		// must be at least as long as names.
		Color[] values = { new Color(0.8235294f, 1, 0.4f), new Color(0.72156864f, 0.6f, 1), new Color(1, 0.63529414f, 0.39607844f), new Color(1, 0.39607844f, 0.39607844f) };
		string[] names = { "green", "purple", "orange", "red" };
		for (int i = 0; i < names.Length; i++)
		{
			// x = -300 + 200 * i puts the four swatches at -300, -100, 100 and 300.
			Button c = Btn(names[i], colors, -300 + 200 * i, 0, 160, 160, null, Kind.OnSameScreenButtons);
			// image is declared inside the loop body, so each lambda captures the Image of its own
			// swatch.
			Image image = c.image;
			image.color = values[i];
			c.onClick.persistentCalls.Add(() => s.SetColor(image));
		}
		Btn("btn_color_close", colors, 400, 130, 80, 80, () => s.CloseColor(), Kind.Close);

		Button tuto = Moves(Btn("btn_tutorial", p, 0, -80, 400, 140, () => s.PlayTutorial(), Kind.NavigationButtons), 900, 0, 1.5f);
		Label("txt_tutorial", tuto.transform, 0, 0, 360, 80, TextManager.translate["res_tutorial"]);
		Moves(Btn("btn_newsletter", p, -160, -340, 240, 120, null, Kind.NewsLetter), 900, 0, 2);
		Moves(Btn("btn_privacy", p, 160, -340, 240, 120, null, Kind.PrivacyPolicies), 900, 0, 2.5f);
		Moves(Btn("back_settings", p, -380, 620, 120, 120, () => home.Back(), null), -300, 0, 0);

		layer.anims = page.GetComponentsInChildren<GEAnim>(true);
		return layer;
	}

	static Toggle Switch(string name, Transform parent, float x, float y, UnityAction<bool> changed)
	{
		GameObject g = Build.Ui(name, parent, x, y, 200, 120, typeof(Image));
		Toggle t = g.AddComponent<Toggle>();
		t.targetGraphic = g.GetComponent<Image>();
		// t.graphic is the inner image the toggle shows while it is on.
		t.graphic = Img(name + "_on", g.transform, 0, 0, 80, 80);
		t.onValueChanged.persistentCalls.Add(changed);
		return t;
	}

	// shown over the home page: no transition, Back hides it
	static HomeScript.AnimArray GameCenter(HomeScript home, Transform ui)
	{
		GameObject page = Page("GameCenter", ui);
		home.uiGameCenter = page;
		Transform p = page.transform;
		HomeScript.AnimArray layer = Layer(page, "bg_gamecenter");
		Transform panel = Img("pnl_gamecenter", p, 0, 0, 760, 700).transform;
		home.icnGameCenter = Img("icn_gamecenter", panel, 0, 220, 160, 160);
		// Both sprites are made here by name only, for HomeScript to swap on icnGameCenter.
		home.spConnected = new Sprite { name = "gpgs_connected" };
		home.spNotConnected = new Sprite { name = "gpgs_disconnected" };
		home.btnConnexion = Btn("btn_connexion", panel, 0, 40, 400, 120, () => home.UpdateGPGS(), Kind.ConnexionGameCenter);
		Label("txt_connexion", home.btnConnexion.transform, 0, 0, 360, 80);
		home.btnLeaderboard = Btn("btn_leaderboards", panel, -170, -180, 280, 140, null, Kind.ShowLeaderboards);
		home.btnAchievement = Btn("btn_achievements", panel, 170, -180, 280, 140, null, Kind.ShowAchievements);
		Btn("back_gamecenter", panel, 340, 310, 100, 100, () => home.Back(), null);
		// An empty array, not null, so the loop in Load does not fill it and no part of this page
		// moves.
		layer.anims = new GEAnim[0];
		return layer;
	}

	// ---- parts ----

	static GameObject Page(string name, Transform ui)
	{
		return IndexBuilder.Full(name, ui);
	}

	/// <summary>The page's background layer, first under it: the canvas, mask and animator PlayTransition turns on.</summary>
	static HomeScript.AnimArray Layer(GameObject page, string name)
	{
		// The layer fills the page, because Full stretches it over its parent.
		GameObject g = IndexBuilder.Full(name, page.transform, typeof(Image), typeof(Mask), typeof(Animator), typeof(Canvas));
		// As the first sibling it is drawn before, and so behind, the page's parts.
		g.transform.SetAsFirstSibling();
		g.GetComponent<Mask>().enabled = false;
		g.GetComponent<Animator>().enabled = false;
		// ui holds the page's name, which Load passes to ui.Find; _mask and _animator start
		// disabled.
		return new HomeScript.AnimArray { ui = page.name, _animator = g.GetComponent<Animator>(), _mask = g.GetComponent<Mask>(), bg_layer = g.GetComponent<Canvas>() };
	}

	/// <summary>A GEAnim that brings the part in from (dx, dy) away after delay (GUI time), and takes it out the same way.</summary>
	static T Moves<T>(T part, float dx, float dy, float delay) where T : Component
	{
		// Returning the part lets calls such as Moves(Btn(...), ...) be used as the value they
		// wrap.
		Moves(part.gameObject, dx, dy, delay);
		return part;
	}

	static GameObject Moves(GameObject part, float dx, float dy, float delay)
	{
		GEAnim a = part.AddComponent<GEAnim>();
		// The start is an offset from where the part already sits, so it has to be placed first:
		// btn_play at (0, 100) with (0, -1400) starts at (0, -1300).
		a.m_MoveIn.BeginPos = part.transform.localPosition + new Vector3(dx, dy, 0);
		a.m_MoveIn.Delay = delay;
		a.m_MoveOut.Delay = delay;
		return part;
	}

	/// <summary>An object AvailableOnPlatform removes on every platform but one.</summary>
	static void OnlyOn(Image part, RuntimePlatform platform)
	{
		AvailableOnPlatform a = part.gameObject.AddComponent<AvailableOnPlatform>();
		// The array holds 32 entries indexed by the RuntimePlatform value, so only a platform
		// whose value is under 32 fits; every other entry stays false.
		a.available = new bool[32];
		a.available[(int)platform] = true;
	}

	/// <summary>A text in the font FontPicker picks for the language.</summary>
	static Text Label(string name, Transform parent, float x, float y, float w, float h, string text = "")
	{
		// Only texts made through this method get a FontText and SetFontLabel; both read the fonts
		// field, which Load must have set.
		Text t = Build.Label(name, parent, x, y, w, h, text);
		FontText f = t.gameObject.AddComponent<FontText>();
		f.t = t;
		f.fontPicker = fonts;
		t.gameObject.AddComponent<SetFontLabel>();
		return t;
	}

	/// <summary>A button at (x, y): its onClick calls the action; a MenuButton of the kind plays its sound or does its call.</summary>
	static Button Btn(string name, Transform parent, float x, float y, float w, float h, UnityAction onClick, Kind? kind)
	{
		Button b = Build.Btn(name, parent, x, y, w, h, onClick);
		// A null kind, used by the back and scroll buttons, adds no MenuButton.
		if (kind.HasValue) b.gameObject.AddComponent<MenuButton>()._type = kind.Value;
		return b;
	}
}
