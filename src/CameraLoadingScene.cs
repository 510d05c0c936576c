/*
 * Loading screen that shows a random translated tip and starts an async load of the requested
 * scene, or Home, after a short delay. The loading text cycles through one to three dots.
 */
using UnityEngine.UI;
using System.Collections;
using UnityEngine;

public class CameraLoadingScene : MonoBehaviour {
	public Text loading, hint;
	public string[] Temporary_tips;
	public string[] tips_key;
	private float last_change;
	private int step;

	private void Start () {
		last_change = 0;
		step = 0;
		// Random.Range with ints excludes the upper bound, so every drawn index is valid; an empty
		// tips_key array has no valid index.
		hint.text = TextManager.translate[ tips_key[Random.Range(0,tips_key.Length)] ];
		StartCoroutine ( "LoadNextScene" );
	}

	private IEnumerator LoadNextScene () {
		yield return new WaitForSeconds ( 0.02f );
		if ( Globals.Instance.currentLoadingScene != string.Empty ) {
			// The request is cleared once used, so a later visit falls back to Home.
			Application.LoadLevelAsync(Globals.Instance.currentLoadingScene);
			Globals.Instance.currentLoadingScene = string.Empty;
		} else {
			Application.LoadLevelAsync("Home");
		}
	}

	private void Update () {
		last_change += Time.deltaTime;
		// Every 0.25 s, step cycles through 0, 1 and 2 to show one, two or three dots.
		if ( last_change > 0.25f ) {
			step = step == 2 ? 0 : step + 1;
			last_change = 0;
		}
		switch ( step ) {
		case 0:
			loading.text = TextManager.translate["res_loading"] + ".";
			break;
		case 1:
			loading.text = TextManager.translate["res_loading"] + "..";
			break;
		case 2:
			loading.text = TextManager.translate["res_loading"] + "...";
			break;
		}
	}
}
