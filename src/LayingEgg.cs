/*
 * Lets an insect lay eggs and lets an egg hatch. TimeToLay allocates eggs from the game mode's
 * insect spawner around this insect and marks each as a spider or cockroach egg, depending on
 * whether the layer is a BigSpider. On an egg, Update keeps the insect still and counts its age
 * while unpaused. When the matching delay is reached, it restyles the egg as a Spider or
 * Cockroach, starts its life and disables this component. In DefendThePizza the hatchling also
 * starts a descending path toward the pizza.
 */
using UnityEngine;

public class LayingEgg : MonoBehaviour {
    public bool isEgg;
    public float delayToEclose_spider;
    public float delayToEclose_cockroach;
    public int nbrEgg_spider;
    public int nbrEgg_cockroach;
    public bool spider;

    private float eggAge;

    public void TimeToLay()
    {
        GameScript gs = GameObject.Find("GameRoot").GetComponent<GameScript>();
        // A BigSpider lays nbrEgg_spider eggs; any other insect type lays nbrEgg_cockroach.
        if (GetComponent<Insect>().type.Equals(GlobalEnums.eInsectType.BigSpider))
        {
            for (int i = 0; i < nbrEgg_spider; i++)
            {
                Insect egg = gs.mode_script.GetSpawner().Allocate();
                Vector3 pos = Vector3.zero;
                // Each egg lands at a random local spot within 100 units of the layer on both
                // axes, with z at 0. A layer at x 50 gives x between -50 and 150.
                pos.x = Random.Range(transform.localPosition.x - 100f, transform.localPosition.x + 100f);
                pos.y = Random.Range(transform.localPosition.y - 100f, transform.localPosition.y + 100f);
                egg.gameObject.transform.localPosition = pos;
                // Eggs are set up as Egg insects that move TopToBot in DefendThePizza and wander
                // otherwise.
                egg.EnableProperScript(egg.gameObject, GlobalEnums.eInsectType.Egg, 3.5f, 3.5f, Globals.Instance.mode.Equals(GlobalEnums.eGameMode.DefendThePizza) ? GlobalEnums.eBehavior.TopToBot : GlobalEnums.eBehavior.Wandering, 1, false, GlobalEnums.eHorizontalDirection.None, GlobalEnums.eVerticalDirection.Down);
                // This flag, not the egg's insect type, decides what hatches later.
                egg.gameObject.GetComponent<LayingEgg>().spider = true;
                // The spawner update and AddInsect both run once for each egg inside the loop.
                gs.mode_script.GetSpawner().Update();
                gs.mode_script.AddInsect();
            }
        }
        else
        {
            for (int i = 0; i < nbrEgg_cockroach; i++)
            {
                Insect egg = gs.mode_script.GetSpawner().Allocate();
                Vector3 pos = Vector3.zero;
                pos.x = Random.Range(transform.localPosition.x - 100f, transform.localPosition.x + 100f);
                pos.y = Random.Range(transform.localPosition.y - 100f, transform.localPosition.y + 100f);
                egg.gameObject.transform.localPosition = pos;
                egg.EnableProperScript(egg.gameObject, GlobalEnums.eInsectType.Egg, 3.5f, 3.5f, Globals.Instance.mode.Equals(GlobalEnums.eGameMode.DefendThePizza) ? GlobalEnums.eBehavior.TopToBot : GlobalEnums.eBehavior.Wandering, 1, false, GlobalEnums.eHorizontalDirection.None, GlobalEnums.eVerticalDirection.Down);
                egg.gameObject.GetComponent<LayingEgg>().spider = false;
                gs.mode_script.GetSpawner().Update();
                gs.mode_script.AddInsect();
            }
        }
    }

    private void OnEnable()
    {
        // Only objects flagged isEgg act here. For those, enabling stops movement and resets the
        // age to zero, so re-enabling restarts the hatch countdown.
        if (!isEgg)
            return;
        if (GetComponent<Insect>().moving)
            GetComponent<Insect>().moving = false;
        eggAge = 0f;
    }

    private void Update()
    {
        if (!isEgg)
            return;
        // Movement is cleared every frame, not only on enable, so the egg stays put until it
        // hatches.
        if (GetComponent<Insect>().moving)
            GetComponent<Insect>().moving = false;

        // The egg does not age while its insect is paused.
        if (GetComponent<Insect>().paused)
            return;

		eggAge += Time.deltaTime;
        // The spider flag picks which delay applies. With a 5 second spider delay, a spider egg
        // hatches on the first frame its age reaches 5.
        if (eggAge >= delayToEclose_spider && spider)
        {
            // A spider hatchling is restyled and started without another EnableProperScript call.
            InsectFactory.Instance.SetBug(GetComponent<Insect>().bug_body, GlobalEnums.eInsectType.Spider, -1);
            GetComponent<Insect>().StartLife();
            enabled = false;
            if (Globals.Instance.mode.Equals(GlobalEnums.eGameMode.DefendThePizza))
            {
                // The hatchling's path runs from its current local position to the pizza
                // coordinate.
                GetComponent<CurvingBezierPattern>().StartDescendingLife(transform.localPosition, Common.GetPizzaCoordinate());
            }
        }
        else if (eggAge >= delayToEclose_cockroach && !spider)
        {
            // A cockroach hatchling is reconfigured as a Cockroach, with the same mode-dependent
            // behaviour the egg had, before its life starts.
            InsectFactory.Instance.SetBug(GetComponent<Insect>().bug_body, GlobalEnums.eInsectType.Cockroach, -1);
            if (!spider)
                GetComponent<Insect>().EnableProperScript(gameObject, GlobalEnums.eInsectType.Cockroach, 3.5f, 3.5f, Globals.Instance.mode.Equals(GlobalEnums.eGameMode.DefendThePizza) ? GlobalEnums.eBehavior.TopToBot : GlobalEnums.eBehavior.Wandering, 1, false, GlobalEnums.eHorizontalDirection.None, GlobalEnums.eVerticalDirection.Down);
            GetComponent<Insect>().StartLife();
            if (Globals.Instance.mode.Equals(GlobalEnums.eGameMode.DefendThePizza))
            {
                GetComponent<CurvingBezierPattern>().StartDescendingLife(transform.localPosition, Common.GetPizzaCoordinate());
            }
            // Disabling this component ends the egg logic, so hatching happens once.
            enabled = false;
        }
    }
}
