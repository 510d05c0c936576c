/*
 * Static helpers for placing insects and for keying their data. Positions use a fixed 2D space
 * about 900 units wide, with the top edge at MaxY, which SetMaxY must set before the top-edge
 * helpers return anything but 0. BuildString turns an insect type and colour pattern into the
 * string key used for Globals counters and the cloud save, and isNightSkin checks that pattern's
 * colour name.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class Common : MonoBehaviour{

    public static float MaxY =0;

    public static Vector2 GetOffScreenCoordinate()
    {
        // Random.Range with ints excludes the upper bound, so randomDir is 0 to 3: top edge at
        // MaxY, left at x -450, bottom at y -690 and right at x 450. For example, 1 gives (-450,
        // y) with y anywhere from -700 to 700.
        int randomDir = UnityEngine.Random.Range(0, 4);
        Vector2 position = new Vector2();
        switch (randomDir)
        {
            case 0:
                position.y = Common.MaxY;
                position.x = UnityEngine.Random.Range(-420f, 420f);
                break;
            case 1:
                position.y = UnityEngine.Random.Range(-700f, 700f);
                position.x = -450;
                break;
            case 2:
                position.y = -690;
                position.x = UnityEngine.Random.Range(-420f, 420f);
                break;
            case 3:
                position.y = UnityEngine.Random.Range(-700f, 700f);
                position.x = 450;
                break;
        }
        return position;
    }

    public static Vector2 GetTopScreenCoordinate()
    {
        return new Vector2(UnityEngine.Random.Range(-400f, 400f), Common.MaxY);
    }

    public static Vector2 GetBotScreenCoordinate()
    {
        return new Vector2(UnityEngine.Random.Range(-400f, 400f), -690);
    }

    public static Vector2 GetPizzaCoordinate()
    {
        // Uses the same x spread as the bottom edge but sits at y -600, 90 units above it.
        return new Vector2(UnityEngine.Random.Range(-400f, 400f), -600);
    }

    public static Vector2 OnScreenGetRandomPoint()
    {
        // Gives a point inside the play area, with y from -600 up to 550.
        return new Vector2(UnityEngine.Random.Range(-400f, 400f), UnityEngine.Random.Range(-600f, 550f));
    }

    public static void SetMaxY(float y)
    {
        Common.MaxY = y ;
    }


    /// <summary>
    /// Compares only x and y, and the test is strict: (0,0) and (3,4) with radius 5 are 5 apart and
    /// count as outside.
    /// </summary>
    public static bool isInCircle(Vector3 pos1,Vector3 pos2,float radius)
    {
        Vector2 circlePos = new Vector2(pos1.x, pos1.y);
        Vector2 insectPos = new Vector2(pos2.x, pos2.y);

        return (Vector2.Distance(insectPos, circlePos) < radius);
    }

    /// <summary>
    /// Appends the pattern's name from the type's own colour enum, or nothing when pattern is -1,
    /// so Ant with -1 gives Ant. A pattern with no named enum value appends its number, and
    /// unlisted types get their plain name with pattern ignored.
    /// </summary>
    public static string BuildString(GlobalEnums.eInsectType insectType, int pattern)
    {
        string key = string.Empty;
        switch (insectType)
        {
            case GlobalEnums.eInsectType.Ant:
                key = GlobalEnums.eInsectType.Ant.ToString() + (pattern == -1 ? string.Empty : ((InsectColorEnum.cAnt)pattern).ToString());
                break;
            case GlobalEnums.eInsectType.Beatle:
                key = GlobalEnums.eInsectType.Beatle.ToString() + (pattern == -1 ? string.Empty : ((InsectColorEnum.cBeatle)pattern).ToString());
                break;
            case GlobalEnums.eInsectType.Caterpillar:
                key = GlobalEnums.eInsectType.Caterpillar.ToString() + (pattern == -1 ? string.Empty : ((InsectColorEnum.cCaterpillar)pattern).ToString());
                break;
            case GlobalEnums.eInsectType.Cockroach:
                key = GlobalEnums.eInsectType.Cockroach.ToString() + (pattern == -1 ? string.Empty : ((InsectColorEnum.cCockroach)pattern).ToString());
                break;
            case GlobalEnums.eInsectType.BigFly:
                key = GlobalEnums.eInsectType.BigFly.ToString() + (pattern == -1 ? string.Empty : ((InsectColorEnum.cFuriousFly)pattern).ToString());
                break;
            case GlobalEnums.eInsectType.Fly:
                key = GlobalEnums.eInsectType.Fly.ToString() + (pattern == -1 ? string.Empty : ((InsectColorEnum.cFly)pattern).ToString());
                break;
            case GlobalEnums.eInsectType.LadyBug:
                key = GlobalEnums.eInsectType.LadyBug.ToString() + (pattern == -1 ? string.Empty : ((InsectColorEnum.cLadyBug)pattern).ToString());
                break;
            case GlobalEnums.eInsectType.Moth:
                key = GlobalEnums.eInsectType.Moth.ToString() + (pattern == -1 ? string.Empty : ((InsectColorEnum.cMoth)pattern).ToString());
                break;
            case GlobalEnums.eInsectType.BigSpider:
                key = GlobalEnums.eInsectType.BigSpider.ToString() + (pattern == -1 ? string.Empty : ((InsectColorEnum.cSpider)pattern).ToString());
                break;
            default:
                key = insectType.ToString();
                break;
        }
        return key;
    }

    /// <summary>
    /// Checks the pattern's colour name against BLUE, or against PURPLE for Moth; BigFly and any
    /// unlisted type return false, and pattern -1 gets no special case.
    /// </summary>
    public static bool isNightSkin(GlobalEnums.eInsectType insectType, int pattern)
    {
        bool isNight = false;
        switch (insectType)
        {
            case GlobalEnums.eInsectType.Ant:
                isNight = ((InsectColorEnum.cAnt)pattern).ToString().Equals("BLUE");
                break;
            case GlobalEnums.eInsectType.Beatle:
                isNight = ((InsectColorEnum.cBeatle)pattern).ToString().Equals("BLUE");
                break;
            case GlobalEnums.eInsectType.Caterpillar:
                isNight = ((InsectColorEnum.cCaterpillar)pattern).ToString().Equals("BLUE");
                break;
            case GlobalEnums.eInsectType.Cockroach:
                isNight = ((InsectColorEnum.cCockroach)pattern).ToString().Equals("BLUE");
                break;
            case GlobalEnums.eInsectType.Fly:
                isNight = ((InsectColorEnum.cFly)pattern).ToString().Equals("BLUE");
                break;
            case GlobalEnums.eInsectType.LadyBug:
                isNight = ((InsectColorEnum.cLadyBug)pattern).ToString().Equals("BLUE");
                break;
            case GlobalEnums.eInsectType.Moth:
                isNight = ((InsectColorEnum.cMoth)pattern).ToString().Equals("PURPLE");
                break;
            case GlobalEnums.eInsectType.BigSpider:
                isNight = ((InsectColorEnum.cSpider)pattern).ToString().Equals("BLUE");
                break;
            default:
                isNight = false;
                break;
        }
        return isNight;
    }
}
