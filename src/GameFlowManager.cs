/*
 * Holds serializable screen and button layout data edited in the Inspector, with no behavior
 * attached. Each GameScreen owns a list of Button entries, and each Button keeps integer lists for
 * hide and show actions plus a ButtonMode choosing which of background, icon and text it renders.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameFlowManager : MonoBehaviour
{
	[Serializable]
	public class Button
	{
		public string name;

		public bool todelete;

		public List<int> hideAction;

		public List<int> showAction;

		public GameFlowManager.ButtonMode renderMode;

		public SpriteName spriteBG;

		public SpriteName spriteIcone;

		public TranslatedString text;

		public bool expand;

		public Button(string name)
		{
			this.name = name;
			this.hideAction = new List<int>();
			this.showAction = new List<int>();
		}
	}

	public enum ButtonMode
	{
		TextPlusBg,
		IconePlusBg,
		Icone,
		TextPlusIconePlusBg
	}

	[Serializable]
	public class GameScreen
	{
		public string name;

		public bool todelete;

		public bool enabledAtStart;

		public Texture2D background;

		public int indice;

		public List<GameFlowManager.Button> buttons;

		public UIPanel panel;

		public GameScreen(string name)
		{
			this.name = name;
			this.buttons = new List<GameFlowManager.Button>();
		}
	}

	public SpriteName DefaultSpriteBG;

	public List<GameFlowManager.GameScreen> screens;

	/// <summary>
	/// Default size is 480 by 800; the field is public, so a scene value overrides it.
	/// </summary>
	public int screenWidth = 480;

	public int screenHeight = 800;
}
