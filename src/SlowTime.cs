/*
 * Slows pests inside the radius for a set time. TapBonus sets every eligible pest to new_speed
 * with the freeze material, records those pests in frozen and starts the frozen insect sounds.
 * The positional overload also hides the body and aera children. Once duration passes after the
 * tap, Update restores speed and material for the recorded survivors, resumes insect sounds and
 * marks the Bonus deleted.
 */
using System.Collections.Generic;
using UnityEngine;

public class Slowtime : BonusType
{
    private BaseSpawner<Insect> insects;

    public float new_speed;
    public float duration;
    public float radius;

    public Material defaultSprite;
    public Material freezeRenderer;

    private float timer;

    private List<Insect> frozen;

    private bool startLife;

    // Use this for initialization
    void OnEnable()
    {
        // Update stays idle until TapBonus sets startLife, so the full duration runs from the tap.
        timer = 0;
        startLife = false;

        frozen = new List<Insect>();
    }

    void Update()
    {
        // Unlike the other bonuses, there is no paused check, so once tapped the timer runs every
        // frame while the component is enabled.
        if (!GetComponent<Bonus>().type.Equals(GlobalEnums.eBonusType.SlowTime))
        {
            enabled = false;
        }

        if (!startLife)
            return;

        timer += Time.deltaTime;

        if (timer >= duration)
        {
            foreach (Insect insect in frozen)
            {
                // Pests that died, were disabled or became nice in the meantime keep whatever
                // speed and material they have.
                if (insect.gameObject.activeSelf && !insect.dead && !insect.isNice())
                {
                    insect.ResetSpeed();
                    insect.SetMaterial(defaultSprite);
                }
            }

            if (Globals.Instance.playSound.val) SoundEventManager.I.Play(AudioCollection.Instance.iceEnd);

            // This undoes the Frozen call made in TapBonus.
            InsectSFXManager.instance.PauseSfx(false);

            GetComponent<Bonus>().Deleted = true;
        }
    }

    public override void TapBonus()
    {
        insects = GameObject.Find("GameRoot").GetComponent<GameScript>().mode_script.GetSpawner();
        timer = 0.0f;
        startLife = true;

        Transform root = insects.Root.transform;

        for (int i = 0; i < root.childCount; i++)
        {
            var currentTransform = root.GetChild(i);
            var insect = currentTransform.GetComponent<Insect>();

            // Cocoons are excluded here, but cockroaches are slowed.
            if (currentTransform.gameObject.activeSelf && !insect.dead && isInCircle(currentTransform.position) && !insect.isNice() && !insect.type.Equals(GlobalEnums.eInsectType.Cocoon))
            {
                insect.SetSpeed(new_speed, true);
                insect.SetMaterial(freezeRenderer, true);
                frozen.Add(insect);
            }
        }

        if (Globals.Instance.playSound.val)
        {
            SoundEventManager.I.Play(AudioCollection.Instance.iceBegin);
        }

        FXManager.Instance.ChronoLaunch(transform.position);

        InsectSFXManager.instance.Frozen();
    }

    public override void TapBonus(Vector3 pos)
    {
        insects = GameObject.Find("GameRoot").GetComponent<GameScript>().mode_script.GetSpawner();
        timer = 0.0f;
        startLife = true;

        Transform root = insects.Root.transform;

        for (int i = 0; i < root.childCount; i++)
        {
            var currentTransform = root.GetChild(i);
            var insect = currentTransform.GetComponent<Insect>();

            if (currentTransform.gameObject.activeSelf && !insect.dead && isInCircle(currentTransform.position) && !insect.isNice() && !insect.type.Equals(GlobalEnums.eInsectType.Cocoon))
            {
                insect.SetSpeed(new_speed, true);
                insect.SetMaterial(freezeRenderer, true);
                // Pests added here get their speed and material back when the timer ends.
                frozen.Add(insect);
            }
        }

        if (Globals.Instance.playSound.val)
        {
            SoundEventManager.I.Play(AudioCollection.Instance.iceBegin);
        }

        // The effect starts at the tap point, while the radius is measured from this object's
        // position.
        FXManager.Instance.ChronoLaunch(pos);

        InsectSFXManager.instance.Frozen();

        // The children are found by the names body and aera; they are hidden while the object
        // stays alive to run the timer.
        transform.FindChild("body").GetComponent<SpriteRenderer>().enabled = false;
        transform.FindChild("aera").gameObject.SetActive(false);

    }

    bool isInCircle(Vector3 pos)
    {
        Vector2 point = new Vector2(pos.x, pos.y);
        Vector2 center = new Vector2(transform.position.x, transform.position.y);

        return (Vector2.Distance(center, point) < radius);
    }
}
