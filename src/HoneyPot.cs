/*
 * Lures pests into a honey area for a set time and then lets them go. OnEnable resets the timer
 * and the charmed list. TapBonus arms the countdown and starts the honey effect. Each unpaused
 * frame, Update pulls eligible pests within radius toward this object, recolours them and records
 * them in charmed. Once duration has passed, the pests still alive go back to their normal
 * behaviour, or down toward the pizza in DefendThePizza mode. Their default material is restored
 * and the Bonus is marked deleted.
 */
using System.Collections.Generic;
using UnityEngine;

public class HoneyPot : BonusType
{
    public float radius;
    public float duration;
    public Material defaultSprite;
    public Material honeyRenderer;

    private float timer;

    private Vector3 tapPos;

    private bool startLife;

    private BaseSpawner<Insect> insects;

    private List<Insect> charmed;

    // Use this for initialization
    void Start ()
    {

    }

    void OnEnable()
    {
        // The spawner is fetched when the bonus is enabled, so GameRoot and its mode script must
        // already exist at that point.
        insects = GameObject.Find("GameRoot").GetComponent<GameScript>().mode_script.GetSpawner();

        timer = 0;
        // Update stays idle until TapBonus sets startLife, so a bonus that is never tapped never
        // charms anything.
        startLife = false;

        charmed = new List<Insect>();
    }

    public override void TapBonus(Vector3 tapPos)
    {

        startLife = true;

        GetComponent<Bonus>().aera.enabled = false;

        FXManager.Instance.HoneyAera(tapPos, duration);

        if (Globals.Instance.playSound.val) SoundEventManager.I.Play(AudioCollection.Instance.miel);

    }

    // Update is called once per frame
    void Update ()
    {
        if (!GetComponent<Bonus>().type.Equals(GlobalEnums.eBonusType.HoneyPot))
        {
            enabled = false;
        }

        // paused comes from BonusType; while it is set, the timer does not advance and no new
        // pests are caught.
        if (!startLife || paused)
            return;

        Transform root = insects.Root.transform;
        timer += Time.deltaTime;

        if (timer >= duration)
        {
            int nbCharmed = 0;
            for (int i = 0; i < charmed.Count; i++)
            {
                // Pests that died, were disabled or became nice during the charm are left alone,
                // but they are still dropped by the Clear below.
                if (charmed[i].gameObject.activeSelf && !charmed[i].dead && !charmed[i].isNice())
                {
                    nbCharmed++;
                    if (Globals.Instance.mode.Equals(GlobalEnums.eGameMode.DefendThePizza))
                        charmed[i].GetComponent<CurvingBezierPattern>().StartDescendingLife(transform.localPosition, Common.GetPizzaCoordinate());
                    else
                        charmed[i].behavior_script.StartLife();
                    charmed[i].SetMaterial(defaultSprite);
                }
            }
            charmed.Clear();

            FXManager.Instance.DestroyCharm();
            GetComponent<Bonus>().Deleted = true;
        }
        else
        {
            for (int i = 0; i < root.childCount; i++)
            {
                var currentTransform = root.GetChild(i);
                var insect = currentTransform.GetComponent<Insect>();

                // This check runs on every frame of the countdown, so pests that wander into the
                // radius later are caught too; those with aiming_on set are skipped.
                if (currentTransform.gameObject.activeSelf && !insect.dead && isInCircle(currentTransform.position) && !insect.isNice() && !insect.behavior_script.aiming_on)
                {
                    insect.behavior_script.ForceAroundPos(transform.localPosition);
                    insect.SetMaterial(honeyRenderer, true); // him is charmed
                    FXManager.Instance.Charm(currentTransform.transform.localPosition, currentTransform.gameObject);
                    charmed.Add(insect);
                }
            }
        }
    }

    /// <summary>
    /// Distance is measured from this object's position, not from the tap point passed to TapBonus.
    /// </summary>
    bool isInCircle(Vector3 pos)
    {
        Vector2 point = new Vector2(pos.x, pos.y);
        Vector2 center = new Vector2(transform.position.x, transform.position.y);

        return (Vector2.Distance(center, point) < radius);
    }
}
