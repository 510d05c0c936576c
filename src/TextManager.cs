/*
 * Holds the game's texts in the phone's language. The strings come from the text asset
 * Resources/<language>.txt (English.txt for English), English when the language has no file.
 * Each line is key=value; the value is taken as written, up to the end of the line, trailing
 * spaces included, and \n in it stands for a line break. Empty lines and lines starting with #
 * are skipped. A key with no string reads as the key itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextManager {

	private static TextManager _translate;

	/// <summary>
	/// Made on first use, from Application.systemLanguage at that moment.
	/// </summary>
	public static TextManager translate {
		get {
			if (_translate == null)
				_translate = new TextManager(Application.systemLanguage);
			return _translate;
		}
	}

	/// <summary>
	/// The phone's language, as read when the strings were loaded.
	/// </summary>
	public readonly SystemLanguage systemLanguage;

	private Dictionary<string, string> strings = new Dictionary<string, string>();

	private TextManager(SystemLanguage language) {
		systemLanguage = language;
		TextAsset file = Resources.Load<TextAsset>(language.ToString());
		if (file == null)
			file = Resources.Load<TextAsset>(SystemLanguage.English.ToString());
		if (file == null) {
			Debug.Log("TextManager: no strings file for " + language + " nor English");
			return;
		}
		foreach (string raw in file.text.Split('\n')) {
			string line = raw.TrimEnd('\r');
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			int eq = line.IndexOf('=');
			if (eq <= 0)
				continue;
			strings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
		}
	}

	public string this[string key] {
		get {
			string value;
			if (key != null && strings.TryGetValue(key, out value))
				return value;
			return key ?? string.Empty;
		}
	}
}
