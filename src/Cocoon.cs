/*
 * Turns a tapped caterpillar into a still cocoon, then after delay seconds into a one-hit moth
 * that flies on. Insect.Die calls Protect instead of killing the caterpillar, and Update drives
 * the later change.
 */
using UnityEngine;
using GlobalEnums;

public class Cocoon : MonoBehaviour {

	public bool cocoon_form = false;
	public float delay = 10f;

	private float current_delay = 0;

	void OnEnable(){
		cocoon_form = false;
	}

	/// <summary>
	/// Setting type to Cocoon runs the Insect type setter, which leaves this script enabled, so
	/// Update keeps counting afterwards.
	/// </summary>
	public void Protect(){
		InsectFactory.Instance.SetBug(gameObject.GetComponent<Insect>().bug_body, eInsectType.Cocoon);
		gameObject.GetComponent<Insect>().moving = false;
		gameObject.GetComponent<Insect>().type = eInsectType.Cocoon;

		current_delay = 0;
        cocoon_form = true;
	}

    void Update()
    {
        if (!cocoon_form)
            return;

        if( gameObject.GetComponent<Insect>().paused )
            return;

        // The cocoon is forced still on every frame, whatever else set moving back to true.
        if (gameObject.GetComponent<Insect>().moving)
			gameObject.GetComponent<Insect>().moving = false;

        current_delay += Time.deltaTime;

        if (current_delay >= delay)
		{
			InsectFactory.Instance.SetBug(gameObject.GetComponent<Insect>().bug_body, eInsectType.Moth);
			// The moth gets speed 7.5 and one hit. In pizza mode it takes the TopToBot path, and
			// the next lines send it to the screen bottom instead of the pizza.
			gameObject.GetComponent<Insect>().EnableProperScript(gameObject , eInsectType.Moth , 7.5f , 7.5f , _behaviour : ( Globals.Instance.mode.Equals(eGameMode.DefendThePizza)? eBehavior.TopToBot : eBehavior.CurvingBezier ) , _hits: 1 , _shadow: false, startingV : eVerticalDirection.Down);
           
		    gameObject.GetComponent<Insect>().StartLife();
			if (Globals.Instance.mode.Equals(eGameMode.DefendThePizza))
				gameObject.GetComponent<CurvingBezierPattern>().StartDescendingLife(gameObject.transform.localPosition , Common.GetBotScreenCoordinate());
            // This script switches itself off so the moth is not changed again; the type setter
            // turns it back on for the next caterpillar.
            this.enabled = false;
        }
    }

}
