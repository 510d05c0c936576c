/*
 * The in-game banner: a translated line that slides in, stays showTime seconds and slides out
 * again (GEAnim MoveIn / MoveOut), telling the player of a new level (with the new place when one
 * begins), of the next mode of a Mix game, or of an achievement just done. Notifications that
 * come while one is shown wait their turn. The banner's Text is switched off while nothing is
 * shown. Callers reach it through the static Instance, which looks up the scene's
 * NotificationsScript lazily.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NotificationsScript : MonoBehaviour {

	private static NotificationsScript _instance;

	public Text notifText;
	public GEAnim notifAnim;
	// Seconds the banner stays in, then the seconds given to its way out.
	public float showTime = 2f;
	public float outTime = 0.5f;

	private readonly Queue<string> pending = new Queue<string>();
	private bool showing;

	public static NotificationsScript Instance {
		get {
			// Unity's == also treats a destroyed script (from an earlier game) as null.
			if (_instance == null) {
				_instance = FindObjectOfType<NotificationsScript>();
			}
			return _instance;
		}
	}

	void Awake() {
		if (notifText != null)
			notifText.enabled = false;
	}

	void OnDisable() {
		// Its coroutine ends with it: drop what was waiting.
		pending.Clear();
		showing = false;
		if (notifText != null)
			notifText.enabled = false;
	}

	/// <summary>
	/// "Level n", and the name of the place when level n is the first of a new one.
	/// </summary>
	public void LevelUpNotif(int level) {
		string text = TextManager.translate["res_level"].Replace("%1s", level.ToString());
		if (level >= 10 && level % 10 == 0)
			text += "\n" + TextManager.translate["res_place" + ((level / 10) % 5 + 1)];
		Show(text);
	}

	/// <summary>
	/// The name of the mode the Mix game goes on with.
	/// </summary>
	public void LevelUpMixNotif(GlobalEnums.eGameMode mode) {
		Show(TextManager.translate["res_mode" + ((int) mode + 1).ToString()]);
	}

	public void AchievementNotif(Achievementstr achievement) {
		Show(TextManager.translate["res_newAchiev"] + achievement.ToString("title"));
	}

	private void Show(string text) {
		pending.Enqueue(text);
		if (!showing)
			StartCoroutine(ShowPending());
	}

	private IEnumerator ShowPending() {
		showing = true;
		while (pending.Count > 0) {
			string text = pending.Dequeue();
			if (notifText != null) {
				notifText.text = text;
				notifText.enabled = true;
			}
			if (notifAnim != null)
				notifAnim.MoveIn();
			yield return new WaitForSeconds(showTime);
			if (notifAnim != null)
				notifAnim.MoveOut();
			yield return new WaitForSeconds(outTime);
		}
		if (notifText != null)
			notifText.enabled = false;
		showing = false;
	}
}
