/*
 * Makes an insect alternate between normal speed for a random time and short bursts of extra
 * speed, by calling the insect's SetSpeed and ResetSpeed.
 */
using UnityEngine;

public class ChangingSpeed : MonoBehaviour {
	
	public float min_delay = 0.1f;
	public float max_delay = 1f;
	
	public float speed_variation = 2f;
	
	public float speedDelay = 0.2f;
	private float currentDelay = 0;
	private float nextVariation = 0;
	private bool onAcceleration = false;

	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Each enable starts at normal speed with a fresh random wait, because the type setter
	/// switches this script on and off per insect.
	/// </summary>
	void OnEnable () {
		currentDelay = 0;
		nextVariation = Random.Range(min_delay , max_delay);
		onAcceleration = false;
	}
	
	// Update is called once per frame
	void Update () {
	
		if (gameObject.GetComponent<Insect>().paused)
			return;
		
		// The timer does not advance while the insect is paused, so pausing never ends a stretch
		// early.
		currentDelay += Time.deltaTime;
		
		if (currentDelay >= nextVariation){
			currentDelay = 0;
			
			if (onAcceleration){ 
				nextVariation = Random.Range(min_delay , max_delay);
				gameObject.GetComponent<Insect>().ResetSpeed();
				onAcceleration = false;
			}
			else {
				nextVariation = speedDelay;
				// A negative amount with fixe false adds to the base speed: base 5 and variation 2
				// give 5 - (-2) = 7 for both speeds, held for speedDelay seconds.
				gameObject.GetComponent<Insect>().SetSpeed(-speed_variation , false);
				onAcceleration = true;
			}
		}
	}
}
