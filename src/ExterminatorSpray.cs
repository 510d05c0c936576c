/*
 * Kills pests around the tapped point. TapBonus checks every child of the spawner root and kills
 * each active, living, non-nice pest within radius of the tap point, except cockroaches and
 * cocoons. It scores every kill except caterpillars, then shows the combo popup, smoke and sound,
 * and marks the Bonus deleted. Update switches the component off whenever the attached Bonus has
 * another type.
 */
using UnityEngine;

public class ExterminatorSpray : BonusType
{
    public float radius;

    private Vector3 tapPos;

    private BaseSpawner<Insect> insects;

    private GameScript gs;

    // Use this for initialization
    void Start ()
    {

    }
    
    // Update is called once per frame
    void Update ()
    {
        if(!GetComponent<Bonus>().type.Equals(GlobalEnums.eBonusType.ExterminatorSpray))
        {
            enabled = false;
        }
    }

    public override void TapBonus(Vector3 pos)
    {
        // Kept for isInCircle, which measures from this tap point rather than from the bonus
        // object's own position.
        tapPos = pos;

        gs = GameObject.Find("GameRoot").GetComponent<GameScript>();
        insects = GameObject.Find("GameRoot").GetComponent<GameScript>().mode_script.GetSpawner();
        Transform root = insects.Root.transform;

        for (int i = 0; i < root.childCount; i++)
        {
            var currentTransform = root.GetChild(i);
            var insect = currentTransform.GetComponent<Insect>();

            if (currentTransform.gameObject.activeSelf && !insect.dead && isInCircle(currentTransform.position) && !insect.isNice() && !insect.type.Equals(GlobalEnums.eInsectType.Cockroach) && !insect.type.Equals(GlobalEnums.eInsectType.Cocoon))
            {
                if (insect.type != GlobalEnums.eInsectType.Caterpillar)
                {
                    // Caterpillars still die but add no score; the second argument is true for
                    // shadow insects and gold beetles.
                    gs.mode_script.SetScore(false, insect.shadow || insect.type == GlobalEnums.eInsectType.GoldBeatle, 1);
                }
                insect.Die();
            }
        }

        gs.DisplayCombo(transform);
        FXManager.Instance.SpraySmoke(transform.position);

        if (Globals.Instance.playSound.val)
        {
            SoundEventManager.I.Play(AudioCollection.Instance.spray);
        }

        GetComponent<Bonus>().Deleted = true;

    }

    /// <summary>
    /// Only x and y count. The test is strict, so with radius 1 a pest exactly 1 away, for example
    /// offset (0.6, 0.8), is not hit.
    /// </summary>
    bool isInCircle(Vector3 pos)
    {
        Vector2 point = new Vector2(pos.x, pos.y);
        Vector2 center = new Vector2(tapPos.x, tapPos.y);

        return (Vector2.Distance(center, point) < radius);
    }
}
