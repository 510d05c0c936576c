/*
 * Runs the ask-for-rating prompt. It puts the app name into its text, plays click sounds, opens
 * rating on Yes, and destroys its own object when closed.
 */
using UnityEngine.UI;
using System.Collections;
using UnityEngine;

public class Ask4RateScript : MonoBehaviour {
	public enum enumAskButton {
		Yes = 0,
		No = 1,
		NeverAgain = 2,
		Close = 3,
		None = 4
	}

	public Text AskText;

	private bool clicked_yes;

	private void Start () {
		// Both letter cases of the placeholder are replaced.
		AskText.text = AskText.text.Replace ( "%1S", TextManager.translate["app_name"] );
		AskText.text = AskText.text.Replace ( "%1s", TextManager.translate["app_name"] );
	}

	public IEnumerator YesClicked () {
		if ( Globals.Instance.playSound.val )
			SoundEventManager.I.Play( AudioCollection.Instance.menu_clic, 0);
		// Waits 0.35 s after the click sound before the flag is set and rate is called.
		yield return new WaitForSeconds(0.35f );
		clicked_yes = true;
		PluginScript.Instance.rate ();
	}

	public void NeverAgainClicked () {
		if ( Globals.Instance.playSound.val )
			SoundEventManager.I.Play(AudioCollection.Instance.menu_clic, 0);
		Globals.Instance.showAskForRate.val = false;
		Close();
	}

	public void Close () {
		if ( Globals.Instance.playSound.val )
			SoundEventManager.I.Play(AudioCollection.Instance.menu_clic, 0);
		Destroy ( gameObject );
	}

	private void DestroyThis () {
		Destroy ( gameObject );
	}

	/// <summary>
	/// After Yes, the next pause or resume event turns the prompt off for good and closes it.
	/// </summary>
	private void OnApplicationPause ( bool pauseStatus ) {
		if ( clicked_yes ) {
			Globals.Instance.showAskForRate.val = false;
			Close ();
		}
	}
}
