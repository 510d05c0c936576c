/*
 * Countdown bomb. TapBonus starts the timer, disables the aera, plays a ticking sound and places a
 * tick prefab under InGameUI at the mine. Update adds frame time while the bomb is not paused and
 * calls GoBoom once duration is reached. GoBoom kills and scores eligible pests within radius,
 * reports the kill count to achievements, plays the explosion and marks the Bonus deleted.
 */
using UnityEngine;

public class Landmine : BonusType
{
    public float radius;
    public float duration;
    public GameObject tickPref;

    private float timer;

    private bool startLife;

    private BaseSpawner<Insect> insects;

    void OnEnable()
    {

        timer = 0;
        // startLife keeps Update idle until the mine is tapped; both values are reset each time
        // the component is enabled.
        startLife = false;
    }

    public override void TapBonus(Vector3 tapPos)
    {

        startLife = true;

        GetComponent<Bonus>().aera.enabled = false;

        if (Globals.Instance.playSound.val) SoundEventManager.I.Play(AudioCollection.Instance.tictac);

        GameObject _tick = (GameObject)Instantiate(tickPref);

        RectTransform _tickRt = _tick.GetComponent<RectTransform>();

        // The tick is parented to the object named InGameUI, which must exist; its scale is set to
        // one after reparenting.
        _tickRt.SetParent(GameObject.Find("InGameUI").transform);
        _tickRt.localScale = Vector3.one;

        // Converting to Vector2 drops z, and the tick is nudged 0.01 to the left of the mine.
        Vector2 _tickpos = transform.position;

        _tickpos.x -= 0.01f;

        _tickRt.transform.position = _tickpos;
    }

    // Update is called once per frame
    void Update ()
    {
        if(!GetComponent<Bonus>().type.Equals(GlobalEnums.eBonusType.Landmine))
        {
            enabled = false;
        }

        if (!startLife || paused)
            return;

        timer += Time.deltaTime;

        if (timer >= duration)
        {
            GoBoom();
        }
    }

    void GoBoom()
    {
        insects = GameObject.Find("GameRoot").GetComponent<GameScript>().mode_script.GetSpawner();
        GameScript gameScript = GameObject.Find("GameRoot").GetComponent<GameScript>();
        Transform root = insects.Root.transform;
        int nbInsect = 0;

        for (int i = 0; i < root.childCount; i++)
        {
            var currentTransform = root.GetChild(i);
            var insect = currentTransform.GetComponent<Insect>();

            // Cockroaches are not excluded here; only cocoons, nice, dead and inactive pests are
            // spared.
            if (currentTransform.gameObject.activeSelf && !insect.dead && isInCircle(currentTransform.position) && !insect.isNice() && !insect.type.Equals(GlobalEnums.eInsectType.Cocoon))
            {
                if (insect.type != GlobalEnums.eInsectType.Caterpillar)
                {
                    gameScript.mode_script.SetScore(false, insect.shadow || insect.type == GlobalEnums.eInsectType.GoldBeatle, 1);
                }
                insect.Die();
                // Caterpillars are counted even though they score nothing, so two beetles and a
                // caterpillar pass 3 to CheckBomb.
                nbInsect++;      
            }
        }

        gameScript.DisplayCombo(transform);
        AchievementsManager.I.CheckBomb(nbInsect);

        FXManager.Instance.LandmineExplosion(transform.position);

        if (Globals.Instance.playSound.val) SoundEventManager.I.Play(AudioCollection.Instance.boom);

        GetComponent<Bonus>().Deleted = true;
    }

    bool isInCircle(Vector3 pos)
    {
        Vector2 point = new Vector2(pos.x, pos.y);
        Vector2 center = new Vector2(transform.position.x, transform.position.y);

        // Measured in x and y from the mine itself, strictly less than radius.
        return (Vector2.Distance(center, point) < radius);
    }
}
