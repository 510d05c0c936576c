/*
 * A text set in the inspector by its translation key; str reads it in the phone's language
 * through TextManager.
 */
using System;

[Serializable]
public class TranslatedString {

	public string key = string.Empty;

	public string str {
		get { return TextManager.translate[key]; }
	}
}
