/*
 * The prefabs the persistent managers hand out: the popup (PopUpScript) and the ask-for-rate
 * popup (Ask4RateScript with its Ask4RateButtons).
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the two popup hierarchies in code and returns each one through Build.Prefab. Globals
/// stores them in LoadingScene.
/// </summary>
public static class Prefabs
{
	public static GameObject PopUp()
	{
		GameObject root = Build.Ui("PopUp", null, 0, 0, 900, 1400);
		PopUpScript p = root.AddComponent<PopUpScript>();
		// The background uses the same numbers as the root and carries a GEAnim next to its Image.
		p.bg = Build.Ui("bg", root.transform, 0, 0, 900, 1400, typeof(Image), typeof(GEAnim)).GetComponent<Image>();
		p.pnlPanel = Build.Ui("pnlPanel", root.transform, 0, 0, 700, 600);
		// the title has a header of its own, which a popup without buttons hides
		p.puTitle = Build.Text("puTitle", Build.Ui("header", p.pnlPanel.transform, 0, 250, 700, 100).transform);
		p.puDesc = Build.Text("puDesc", p.pnlPanel.transform);
		// The gift panel groups the gift's description and picture; the separate Gift image is
		// placed directly on the panel.
		p.giftPanel = Build.Ui("giftPanel", p.pnlPanel.transform, 0, 0, 600, 400);
		p.puDescGift = Build.Text("puDescGift", p.giftPanel.transform);
		p.puImageGift = Build.Ui("puImageGift", p.giftPanel.transform, 0, 0, 200, 200, typeof(Image)).GetComponent<Image>();
		p.Gift = Build.Ui("Gift", p.pnlPanel.transform, 0, 0, 200, 200, typeof(Image));
		// The single button sits directly on the panel, while the left and right buttons sit in
		// doublePanel.
		p.puButton = Build.Button("puButton", p.pnlPanel.transform);
		p.puButtonDesc = Build.Text("puButtonDesc", p.puButton.transform);
		p.doublePanel = Build.Ui("doublePanel", p.pnlPanel.transform, 0, -200, 600, 100);
		p.puLButton = Build.Button("puLButton", p.doublePanel.transform);
		p.puLButtonDesc = Build.Text("puLButtonDesc", p.puLButton.transform);
		p.puRButton = Build.Button("puRButton", p.doublePanel.transform);
		p.puRButtonDesc = Build.Text("puRButtonDesc", p.puRButton.transform);
		return Build.Prefab(root);
	}

	public static GameObject Ask4Rate()
	{
		GameObject root = Build.Ui("Ask4Rate", null, 0, 0, 900, 1400, typeof(Image));
		Ask4RateScript a = root.AddComponent<Ask4RateScript>();
		// %1s is the same placeholder the translated texts use for a value to insert.
		a.AskText = Build.Text("AskText", root.transform, "Do you enjoy %1s? Please rate it!");
		AskButton("btn_rate_yes", root.transform, Ask4RateButton.enumAskButton.Yes);
		AskButton("btn_rate_never", root.transform, Ask4RateButton.enumAskButton.NeverAgain);
		AskButton("btn_rate_close", root.transform, Ask4RateButton.enumAskButton.Close);
		return Build.Prefab(root);
	}

	/// <summary>
	/// Creates one button with an Ask4RateButton whose type tells which of the three choices it is.
	/// The button's click is routed to that component's OnClick.
	/// </summary>
	static void AskButton(string name, Transform parent, Ask4RateButton.enumAskButton type)
	{
		Button b = Build.Button(name, parent);
		Ask4RateButton ab = b.gameObject.AddComponent<Ask4RateButton>();
		ab.type = type;
		b.onClick.persistentCalls.Add(ab.OnClick);
	}
}
