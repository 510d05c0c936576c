/*
 * Routes a rate-prompt button click by its role to the scene's Ask4RateScript.
 */
using UnityEngine;

public class Ask4RateButton : MonoBehaviour {
	public enum enumAskButton {
		Yes = 0,
		Close = 1,
		NeverAgain = 2
	}

	public enumAskButton type;

	private Ask4RateScript parentScript;
	
	private void Awake () {
		parentScript = FindObjectOfType<Ask4RateScript> ();
	}

	public void OnClick () {
		switch ( type ) {
			case enumAskButton.Yes :
				// The coroutine runs on this button, so it stops if the button's object goes away
				// first.
				StartCoroutine ( parentScript.YesClicked () );
				break;
			case enumAskButton.Close :
				parentScript.Close ();
				break;
			case enumAskButton.NeverAgain :
				parentScript.NeverAgainClicked ();
				break;
			default :
				break;
		}	
	}
}
