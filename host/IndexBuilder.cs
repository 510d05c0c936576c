/*
 * The insect index and achievements page (IndexScript), held by Home ("Index") and Game ("IndexUI"):
 * the insect page with its list, the achievements page with its list and "pnl_coin2", the tabs with
 * their "new" marks, and a back button that calls what the scene gives.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Build;

public static class IndexBuilder
{
	public static IndexScript Build(string name, Transform parent)
	{
		return Build(name, parent, null);
	}

	/// <summary>The index under parent, full size; its back button "btn_index_back" calls back.</summary>
	public static IndexScript Build(string name, Transform parent, UnityAction back)
	{
		GameObject root = Full(name, parent);
		IndexScript ix = root.AddComponent<IndexScript>();
		ix.background = Full("bg_index", root.transform, typeof(Image)).GetComponent<Image>();
		// AchievementIndex parents its reward popup to the object named "Index"
		Transform t = name == "Index" ? root.transform : Full("Index", root.transform).transform;

		Button tab = Btn("btn_index_insects", t, -200, 600, 360, 100, () => ix.ToPageIndex(true));
		tab.gameObject.AddComponent<MenuButton>()._type = MenuButton.buttonType.OnSameScreenButtons;
		ix.newInsect = Img("icn_new_insect", tab.transform, 150, 40, 80, 40).gameObject;
		tab = Btn("btn_index_achievements", t, 200, 600, 360, 100, () => ix.ToPageAchievement());
		tab.gameObject.AddComponent<MenuButton>()._type = MenuButton.buttonType.OnSameScreenButtons;
		ix.newAchiev = Img("icn_new_achiev", tab.transform, 150, 40, 80, 40).gameObject;
		Btn("btn_index_back", t, -400, 600, 80, 100, back);

		ix.PageIndex = global::Build.Ui("PageIndex", t, 0, -60, 900, 1280, typeof(GEAnim));
		GEAnim anim = ix.PageIndex.GetComponent<GEAnim>();
		anim.m_MoveIn.BeginPos = ix.PageIndex.transform.localPosition;
		ix.pnl_coin = Label("pnl_coin", ix.PageIndex.transform, 300, 580, 200, 60);
		ix.ListInsect = List("ListInsect", ix.PageIndex.transform, "insects_content");

		ix.PageAchievement = Full("PageAchievement", t);
		GameObject coins = global::Build.Ui("pnl_coin2", ix.PageAchievement.transform, 300, 520, 220, 70, typeof(Image));
		Label("txt_coin2", coins.transform, 20, 0, 160, 60, "0").gameObject.AddComponent<TextIncrementAnim>();
		ix.ListAchievement = List("ListAchievement", ix.PageAchievement.transform, "achievements_content");

		ix.PokePrefab = HomePrefabs.IndexRow();
		ix.AchievPrefab = HomePrefabs.AchievementRow();
		ix.PopUpElement = HomePrefabs.IndexPopUp();
		return ix;
	}

	/// <summary>A UI object stretched over its parent.</summary>
	public static GameObject Full(string name, Transform parent, params System.Type[] components)
	{
		GameObject g = global::Build.Ui(name, parent, 0, 0, 0, 0, components);
		RectTransform r = (RectTransform)g.transform;
		r.anchorMin = Vector2.zero;
		r.anchorMax = Vector2.one;
		r.sizeDelta = Vector2.zero;
		r.anchoredPosition = Vector2.zero;
		return g;
	}

	/// <summary>A vertical scroll view: the ScrollRect, and its content named content.</summary>
	static ScrollRect List(string name, Transform parent, string content)
	{
		GameObject g = global::Build.Ui(name, parent, 0, -80, 840, 1040, typeof(Image), typeof(Mask));
		ScrollRect s = g.AddComponent<ScrollRect>();
		s.horizontal = false;
		s.viewport = (RectTransform)g.transform;
		s.content = (RectTransform)global::Build.Ui(content, g.transform, 0, 0, 840, 0).transform;
		s.content.anchorMin = s.content.anchorMax = s.content.pivot = new Vector2(0.5f, 1);
		s.content.anchoredPosition = Vector2.zero;
		return s;
	}

}
