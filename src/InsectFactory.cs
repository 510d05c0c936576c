/*
 * Applies a skin to a spawned insect object. Given an insect type, it takes the InsectSetter from
 * the matching template object assigned in the inspector and applies a pattern index to the
 * target. For patterned types the index is the setter's night pattern when Globals reports night.
 * Otherwise it is a random pick among unlocked patterns that are not night skins, and that index
 * is also recorded on the Insect component of the target's parent. Other types always get pattern
 * 0. The single scene instance is found lazily and kept across scene loads.
 */
using UnityEngine;

public class InsectFactory : MonoBehaviour {

    /// <summary>
    /// Cached scene instance, filled on the first read of Instance.
    /// </summary>
    private static InsectFactory _instance;

    [Header("Global prefab")]
    public GameObject InsectPrefab;

    /// <summary>
    /// Template objects, one per insect family. SetBug reads only their InsectSetter component, so
    /// each one it uses must carry one. BigSpider uses EggSpider and Cocoon uses Cocoonpr.
    /// </summary>
    [Header("Insect gameobject")]
    public GameObject Fly;
    public GameObject BigFly;
    public GameObject LadyBug;
    public GameObject Spider;
    public GameObject EggSpider;
    public GameObject Egg;
    public GameObject Ant;
    public GameObject GoldenBeatle;
    public GameObject Cockroach;
    public GameObject Caterpillar;
    public GameObject Moth;
    public GameObject Cocoonpr;
    public GameObject Beatle;

    public static InsectFactory Instance{
        get
        {
            // The scene lookup runs only while the cache is empty. Once found, the same object is
            // returned on every later read and is marked to survive scene loads.
            if(_instance == null)
            {
                _instance = GameObject.FindObjectOfType<InsectFactory>();
                DontDestroyOnLoad(_instance);
            }
            else
            {

            }

            return _instance;
        }
    }

    /// <summary>
    /// For the patterned types, go must have a parent carrying an Insect component. forcedPattern
    /// is honoured only for Beatle, and -1 means pick normally. Types with no case here leave go
    /// untouched.
    /// </summary>
    public void SetBug(GameObject go, GlobalEnums.eInsectType type, int forcedPattern = -1)
    {
        InsectSetter isetter;
        int pattern = 0;
        // Built for every type before the switch, including types that never read it. Types
        // without a case in AvailablePattern get an empty list.
        var availablePattern = AvailablePattern(type);
        switch (type)
        {

            case GlobalEnums.eInsectType.Fly:
                isetter = Fly.GetComponent<InsectSetter>();

                if (Globals.Instance.isNight)
                {
                    pattern = isetter.nightPattern;
                }
                else
                {
                    // Random.Range with int arguments excludes the upper bound, so this picks a
                    // list slot, not a pattern id. Example: unlocked day patterns {0, 2} give
                    // Range(0, 2) = 0 or 1, which maps to pattern 0 or 2.
                    pattern = availablePattern[Random.Range(0, availablePattern.Count)];
                }

                isetter.SetGameObject(go, pattern);
                // Records the chosen index on the parent Insect so it is readable after skinning,
                // at night as well as by day.
                go.transform.parent.GetComponent<Insect>().pattern = pattern;
                break;

            case GlobalEnums.eInsectType.BigFly:
                isetter = BigFly.GetComponent<InsectSetter>();

                if (Globals.Instance.isNight)
                {
                    pattern = isetter.nightPattern;
                }
                else
                {
                    pattern = availablePattern[Random.Range(0, availablePattern.Count)];
                }

                isetter.SetGameObject(go, pattern);
                go.transform.parent.GetComponent<Insect>().pattern = pattern;
                break;

            case GlobalEnums.eInsectType.LadyBug:
                isetter = LadyBug.GetComponent<InsectSetter>();

                if (Globals.Instance.isNight)
                {
                    pattern = isetter.nightPattern;
                }
                else
                {
                    pattern = availablePattern[Random.Range(0, availablePattern.Count)];
                }

                isetter.SetGameObject(go, pattern);
                go.transform.parent.GetComponent<Insect>().pattern = pattern;
                break;


            case GlobalEnums.eInsectType.Ant:
                isetter = Ant.GetComponent<InsectSetter>();

                if (Globals.Instance.isNight)
                {
                    pattern = isetter.nightPattern;
                }
                else
                {
                    pattern = availablePattern[Random.Range(0, availablePattern.Count)];
                }

                isetter.SetGameObject(go, pattern);
                go.transform.parent.GetComponent<Insect>().pattern = pattern;
                break;

            case GlobalEnums.eInsectType.Spider:
                isetter = Spider.GetComponent<InsectSetter>();
                // Spider, Bee, Egg, GoldBeatle and Cocoon always use pattern 0 and leave
                // Insect.pattern unchanged.
                isetter.SetGameObject(go, 0);
                break;

            case GlobalEnums.eInsectType.Bee:
                // Bee is skinned with the LadyBug template's setter.
                isetter = LadyBug.GetComponent<InsectSetter>();
                isetter.SetGameObject(go, 0);
                break;

            case GlobalEnums.eInsectType.BigSpider:
                // BigSpider takes its setter from the EggSpider template but its day patterns from
                // the BigSpider unlock keys.
                isetter = EggSpider.GetComponent<InsectSetter>();

                if (Globals.Instance.isNight)
                {
                    pattern = isetter.nightPattern;
                }
                else
                {
                    pattern = availablePattern[Random.Range(0, availablePattern.Count)];
                }

                isetter.SetGameObject(go, pattern);
                go.transform.parent.GetComponent<Insect>().pattern = pattern;
                break;

            case GlobalEnums.eInsectType.Egg:
                isetter = Egg.GetComponent<InsectSetter>();
                isetter.SetGameObject(go, 0);
                break;

            case GlobalEnums.eInsectType.GoldBeatle:
                isetter = GoldenBeatle.GetComponent<InsectSetter>();
                isetter.SetGameObject(go, 0);
                break;


            case GlobalEnums.eInsectType.Cockroach:
                isetter = Cockroach.GetComponent<InsectSetter>();

                if (Globals.Instance.isNight)
                {
                    pattern = isetter.nightPattern;
                }
                else
                {
                    pattern = availablePattern[Random.Range(0, availablePattern.Count)];
                }

                isetter.SetGameObject(go, pattern);
                go.transform.parent.GetComponent<Insect>().pattern = pattern;
                break;

            case GlobalEnums.eInsectType.Caterpillar:
                isetter = Caterpillar.GetComponent<InsectSetter>();

                if (Globals.Instance.isNight)
                {
                    pattern = isetter.nightPattern;
                }
                else
                {
                    pattern = availablePattern[Random.Range(0, availablePattern.Count)];
                }

                isetter.SetGameObject(go, pattern);
                go.transform.parent.GetComponent<Insect>().pattern = pattern;
                break;

            case GlobalEnums.eInsectType.Cocoon:
                isetter = Cocoonpr.GetComponent<InsectSetter>();
                isetter.SetGameObject(go, 0);
                break;


            case GlobalEnums.eInsectType.Moth:
                isetter = Moth.GetComponent<InsectSetter>();

                if (Globals.Instance.isNight)
                {
                    pattern = isetter.nightPattern;
                }
                else
                {
                    pattern = availablePattern[Random.Range(0, availablePattern.Count)];
                }

                isetter.SetGameObject(go, pattern);
                go.transform.parent.GetComponent<Insect>().pattern = pattern;
                break;

            case GlobalEnums.eInsectType.Beatle:
                isetter = Beatle.GetComponent<InsectSetter>();

                if (Globals.Instance.isNight)
                {
                    pattern = isetter.nightPattern;
                }
                else
                {
                    pattern = availablePattern[Random.Range(0, availablePattern.Count)];
                }

                // A forced pattern overrides both the night pattern and the random pick, and the
                // same value is stored on the Insect. The random pick is still computed first.
                isetter.SetGameObject(go, forcedPattern == -1 ? pattern : forcedPattern);
                go.transform.parent.GetComponent<Insect>().pattern = forcedPattern == -1 ? pattern : forcedPattern;
                break;
        }
    }

    /// <summary>
    /// Returns the pattern indices usable by day for a type. Each index in 0..N-1 is kept when its
    /// key from Common.BuildString(type, i) is set in Globals.unlockedInsect and Common.isNightSkin
    /// returns false for it. N is 4 for Ant, Fly and BigSpider, 5 for Beatle, Cockroach, LadyBug
    /// and Moth, 7 for Caterpillar and 3 for BigFly. The result is in ascending order and may be
    /// empty.
    /// </summary>
    private System.Collections.Generic.List<int> AvailablePattern(GlobalEnums.eInsectType type)
    {
        var avalList = new System.Collections.Generic.List<int>();

        switch (type)
        {

            case GlobalEnums.eInsectType.Ant:
                for (int i = 0; i < 4; ++i)
                {
                    if (Globals.Instance.unlockedInsect[Common.BuildString(type, i)] && !Common.isNightSkin(type, i))
                    {
                        avalList.Add(i);
                    }
                }
                break;
            case GlobalEnums.eInsectType.Beatle:
                for (int i = 0; i < 5; ++i)
                {
                    if (Globals.Instance.unlockedInsect[Common.BuildString(type, i)] && !Common.isNightSkin(type, i))
                    {
                        avalList.Add(i);
                    }
                }
                break;
            // BigFly skips the night-skin test, so any unlocked index from 0 to 2 qualifies.
            case GlobalEnums.eInsectType.BigFly:
                for (int i = 0; i < 3; ++i)
                {
                    if (Globals.Instance.unlockedInsect[Common.BuildString(type, i)])
                    {
                        avalList.Add(i);
                    }
                }
                break;
            case GlobalEnums.eInsectType.BigSpider:
                for (int i = 0; i < 4; ++i)
                {
                    if (Globals.Instance.unlockedInsect[Common.BuildString(type, i)] && !Common.isNightSkin(type, i))
                    {
                        avalList.Add(i);
                    }
                }
                break;
            case GlobalEnums.eInsectType.Caterpillar:
                for (int i = 0; i < 7; ++i)
                {
                    if (Globals.Instance.unlockedInsect[Common.BuildString(type, i)] && !Common.isNightSkin(type, i))
                    {
                        avalList.Add(i);
                    }
                }
                break;
            case GlobalEnums.eInsectType.Cockroach:
                for (int i = 0; i < 5; ++i)
                {
                    if (Globals.Instance.unlockedInsect[Common.BuildString(type, i)] && !Common.isNightSkin(type, i))
                    {
                        avalList.Add(i);
                    }
                }
                break;
            case GlobalEnums.eInsectType.Fly:
                for (int i = 0; i < 4; ++i)
                {
                    if (Globals.Instance.unlockedInsect[Common.BuildString(type, i)] && !Common.isNightSkin(type, i))
                    {
                        avalList.Add(i);
                    }
                }
                break;
            case GlobalEnums.eInsectType.LadyBug:
                for (int i = 0; i < 5; ++i)
                {
                    if (Globals.Instance.unlockedInsect[Common.BuildString(type, i)] && !Common.isNightSkin(type, i))
                    {
                        avalList.Add(i);
                    }
                }
                break;
            case GlobalEnums.eInsectType.Moth:
                for (int i = 0; i < 5; ++i)
                {
                    if (Globals.Instance.unlockedInsect[Common.BuildString(type, i)] && !Common.isNightSkin(type, i))
                    {
                        avalList.Add(i);
                    }
                }
                break;
        }

        // Types without a case, such as Spider or Egg, get an empty list.
        return avalList;
    }
}
