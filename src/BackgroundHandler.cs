/*
 * Shows the place of a game on its background image. A place lasts ten levels and the five places
 * come round in turn: callers pass the level divided by ten, and index % 5 is the place, in the
 * order of GlobalEnums.eEnvironnement (Kitchen, Garden, Terrace, Bathroom, Picnic), with one
 * sprite each in backgrounds. The game's start sets it straight; a level change passes transition,
 * and then a new place fades in over fadeTime seconds. Callers reach it through the static
 * Instance, which looks up the scene's BackgroundHandler lazily.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BackgroundHandler : MonoBehaviour {

	private static BackgroundHandler _instance;

	// One background per place, indexed by eEnvironnement.
	public Sprite[] backgrounds;
	public float fadeTime = 0.5f;

	// Changed by each SetBackground, so an older fade stops.
	private int fadeSerial;

	public static BackgroundHandler Instance {
		get {
			// Unity's == also treats a destroyed handler (from an earlier game) as null.
			if (_instance == null) {
				_instance = FindObjectOfType<BackgroundHandler>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Puts the background of place index % 5 on image and returns that place. With transition,
	/// the image fades in when its sprite changes.
	/// </summary>
	public GlobalEnums.eEnvironnement SetBackground(Image image, int index, bool transition = false) {
		int place = ((index % 5) + 5) % 5;
		GlobalEnums.eEnvironnement env = (GlobalEnums.eEnvironnement) place;

		if (image == null || backgrounds == null || place >= backgrounds.Length || backgrounds[place] == null)
			return env;

		Sprite sprite = backgrounds[place];
		if (image.sprite == sprite)
			return env;

		fadeSerial++;
		image.sprite = sprite;
		if (transition && fadeTime > 0f) {
			SetAlpha(image, 0f);
			StartCoroutine(FadeIn(image, fadeSerial));
		}
		else {
			SetAlpha(image, 1f);
		}
		return env;
	}

	private IEnumerator FadeIn(Image image, int serial) {
		float t = 0f;
		while (t < fadeTime) {
			if (serial != fadeSerial || image == null)
				yield break;
			t += Time.deltaTime;
			SetAlpha(image, Mathf.Min(1f, t / fadeTime));
			yield return null;
		}
		if (serial == fadeSerial && image != null)
			SetAlpha(image, 1f);
	}

	private static void SetAlpha(Image image, float alpha) {
		Color c = image.color;
		c.a = alpha;
		image.color = c;
	}
}
