/*
 * The prefabs of the menus and the index: the launcher's level row (LevelSelectScript), the index's
 * insect row (IndexElement), achievement row (AchievementIndex) and insect popup (PopUpIndex), and
 * the achievement line (AchievementItem) that the launcher, the popup and the pause screen show.
 * A prefab's buttons call their own scripts by method group, so that a copy calls the copy.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class HomePrefabs
{
	/// <summary>An achievement line (AchievementItem): star, description, coin reward, insect reward, check mark.</summary>
	public static AchievementItem AchievementLine(string name, Transform parent, float x, float y)
	{
		GameObject g = Build.Ui(name, parent, x, y, 760, 90);
		AchievementItem a = g.AddComponent<AchievementItem>();
		a.icn_star = Img(name + "_star", g.transform, -340, 0, 60, 60);
		a.desc = Label(name + "_desc", g.transform, -20, 0, 560, 80);
		a.coinsPanel = Build.Ui(name + "_reward", g.transform, 320, 0, 120, 60, typeof(Image));
		a.coinsQT = Label(name + "_coins", a.coinsPanel.transform, 0, 0, 100, 50);
		a.insect = Img(name + "_insect", g.transform, 320, 0, 60, 60);
		a.checkMark = Img(name + "_check", g.transform, 320, 0, 60, 60);
		return a;
	}

	/// <summary>A row of the launcher's level grid: its button calls SelectLevel, SetElement names it after its place.</summary>
	public static GameObject LevelRow()
	{
		GameObject root = Build.Ui("level_element", null, 0, 0, 600, 100, typeof(Image));
		Button b = root.AddComponent<Button>();
		b.targetGraphic = root.GetComponent<Image>();
		LevelSelectScript l = root.AddComponent<LevelSelectScript>();
		l.txt_element = Label("txt_level", root.transform, 0, 0, 560, 80);
		b.onClick.persistentCalls.Add(l.SelectLevel);
		return Build.Prefab(root);
	}

	/// <summary>An insect of the index: its button opens the insect's popup.</summary>
	public static GameObject IndexRow()
	{
		GameObject root = Build.Ui("index_element", null, 0, 0, 800, 200, typeof(Image));
		Button b = root.AddComponent<Button>();
		b.targetGraphic = root.GetComponent<Image>();
		IndexElement e = root.AddComponent<IndexElement>();
		e.icnInsect = Img("icn_insect", root.transform, -300, 0, 180, 180).gameObject;
		e.txtName = Label("txt_name", root.transform, 100, 60, 560, 60);
		e.txtDesc = Label("txt_desc", root.transform, 100, 0, 560, 60);
		e.txtKilled = Label("txt_killed", root.transform, 100, -60, 560, 60);
		e.icnNew = Img("icn_new", root.transform, 340, 70, 80, 40).gameObject;
		e.icnNew.SetActive(false);
		e.Unknown = new Material { name = "Unknown" };
		b.onClick.persistentCalls.Add(e.OpenPopUp);
		return Build.Prefab(root);
	}

	/// <summary>An achievement of the index: progress, or a redeem button (wired by AchievementIndex itself).</summary>
	public static GameObject AchievementRow()
	{
		GameObject root = Build.Ui("achievement", null, 0, 0, 800, 200, typeof(Image));
		AchievementIndex a = root.AddComponent<AchievementIndex>();
		a.title = Label("achiev_title", root.transform, -60, 50, 600, 60);
		a.description = Label("achiev_desc", root.transform, -60, -20, 600, 80);
		a.pnlCoin = Build.Ui("pnl_achiev_coin", root.transform, 320, 50, 120, 60, typeof(Image));
		a.coinQT = Label("achiev_coins", a.pnlCoin.transform, 0, 0, 100, 50);
		a.insect = Img("achiev_insect", root.transform, 320, 50, 80, 80);
		a.check = Img("achiev_check", root.transform, 320, -40, 80, 80);
		a.btn_redeem = Btn("btn_redeem", root.transform, 320, -40, 140, 70, null).gameObject;
		a.progress = Label("achiev_progress", root.transform, 320, -40, 140, 60);
		a.missionBubble = Img("icn_daily", root.transform, -360, 70, 80, 60).gameObject;
		a.missionBubble.SetActive(false);
		return Build.Prefab(root);
	}

	/// <summary>The popup of an insect of the index: the insect, its achievements, next, previous and close.</summary>
	public static GameObject IndexPopUp()
	{
		GameObject root = Build.Ui("PopUpIndex", null, 0, 0, 900, 1400, typeof(Image));
		PopUpIndex p = root.AddComponent<PopUpIndex>();
		Transform panel = Build.Ui("pnl_popup_index", root.transform, 0, 0, 800, 1100, typeof(Image)).transform;
		p.icnInsect = Img("popup_insect", panel, 0, 330, 300, 300);
		p.txtName = Label("popup_name", panel, 0, 480, 600, 70);
		p.txtDesc = Label("popup_desc", panel, 0, 130, 700, 120);
		p.pnl_achievement = Build.Ui("pnl_popup_achievements", panel, 0, -170, 780, 300);
		p.achievements = new AchievementItem[3];
		for (int i = 0; i < 3; i++)
			p.achievements[i] = AchievementLine("popup_achiev_" + i, p.pnl_achievement.transform, 0, 100 - 100 * i);
		p.txt_nodisplay = Label("popup_nodisplay", panel, 0, -170, 700, 80, TextManager.translate["res_noMoreAchiev"]);
		p.txt_nodisplay.enabled = false;
		MenuButton(Btn("btn_popup_previous", panel, -300, -450, 160, 100, p.PreviousItem), global::MenuButton.buttonType.OnSameScreenButtons);
		MenuButton(Btn("btn_popup_next", panel, 300, -450, 160, 100, p.NextItem), global::MenuButton.buttonType.OnSameScreenButtons);
		MenuButton(Btn("btn_popup_close", panel, 340, 490, 100, 100, p.Close), global::MenuButton.buttonType.Close);
		return Build.Prefab(root);
	}

	static void MenuButton(Button b, MenuButton.buttonType type)
	{
		b.gameObject.AddComponent<MenuButton>()._type = type;
	}
}
