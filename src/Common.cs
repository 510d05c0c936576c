using UnityEngine;
using UnityEngine.UI;
using System;


public class Common : MonoBehaviour{

    public static float MaxY =0;

    public static Vector2 GetOffScreenCoordinate()
    {
        int randomDir = UnityEngine.Random.Range(0, 4);
        Vector2 p = new Vector2();
        switch (randomDir)
        {
            case 0:
                p.y = Common.MaxY;
                p.x = UnityEngine.Random.Range(-420f, 420f);
                break;
            case 1:
                p.y = UnityEngine.Random.Range(-700f, 700f);
                p.x = -450;
                break;
            case 2:
                p.y = -690;
                p.x = UnityEngine.Random.Range(-420f, 420f);
                break;
            case 3:
                p.y = UnityEngine.Random.Range(-700f, 700f);
                p.x = 450;
                break;
        }
        return p;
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
        return new Vector2(UnityEngine.Random.Range(-400f, 400f), -600);
    }

    public static Vector2 OnScreenGetRandomPoint()
    {
        return new Vector2(UnityEngine.Random.Range(-400f, 400f), UnityEngine.Random.Range(-600f, 550f));
    }

    public static void SetMaxY(float y)
    {
        Common.MaxY = y ;
    }


    public static bool isInCircle(Vector3 pos1,Vector3 pos2,float radius)
    {
        Vector2 circlePos = new Vector2(pos1.x, pos1.y);
        Vector2 insectPos = new Vector2(pos2.x, pos2.y);

        return (Vector2.Distance(insectPos, circlePos) < radius);
    }

    public static string BuildString(GlobalEnums.eInsectType i, int p)
    {
        string str = string.Empty;
        switch (i)
        {
            case GlobalEnums.eInsectType.Ant:
                str = GlobalEnums.eInsectType.Ant.ToString() + (p == -1 ? string.Empty : ((InsectColorEnum.cAnt)p).ToString());
                break;
            case GlobalEnums.eInsectType.Beatle:
                str = GlobalEnums.eInsectType.Beatle.ToString() + (p == -1 ? string.Empty : ((InsectColorEnum.cBeatle)p).ToString());
                break;
            case GlobalEnums.eInsectType.Caterpillar:
                str = GlobalEnums.eInsectType.Caterpillar.ToString() + (p == -1 ? string.Empty : ((InsectColorEnum.cCaterpillar)p).ToString());
                break;
            case GlobalEnums.eInsectType.Cockroach:
                str = GlobalEnums.eInsectType.Cockroach.ToString() + (p == -1 ? string.Empty : ((InsectColorEnum.cCockroach)p).ToString());
                break;
            case GlobalEnums.eInsectType.BigFly:
                str = GlobalEnums.eInsectType.BigFly.ToString() + (p == -1 ? string.Empty : ((InsectColorEnum.cFuriousFly)p).ToString());
                break;
            case GlobalEnums.eInsectType.Fly:
                str = GlobalEnums.eInsectType.Fly.ToString() + (p == -1 ? string.Empty : ((InsectColorEnum.cFly)p).ToString());
                break;
            case GlobalEnums.eInsectType.LadyBug:
                str = GlobalEnums.eInsectType.LadyBug.ToString() + (p == -1 ? string.Empty : ((InsectColorEnum.cLadyBug)p).ToString());
                break;
            case GlobalEnums.eInsectType.Moth:
                str = GlobalEnums.eInsectType.Moth.ToString() + (p == -1 ? string.Empty : ((InsectColorEnum.cMoth)p).ToString());
                break;
            case GlobalEnums.eInsectType.BigSpider:
                str = GlobalEnums.eInsectType.BigSpider.ToString() + (p == -1 ? string.Empty : ((InsectColorEnum.cSpider)p).ToString());
                break;
            default:
                str = i.ToString();
                break;
        }
        return str;
    }

    public static bool isNightSkin(GlobalEnums.eInsectType i, int p)
    {
        bool isNight = false;
        switch (i)
        {
            case GlobalEnums.eInsectType.Ant:
                isNight = ((InsectColorEnum.cAnt)p).ToString().Equals("BLUE");
                break;
            case GlobalEnums.eInsectType.Beatle:
                isNight = ((InsectColorEnum.cBeatle)p).ToString().Equals("BLUE");
                break;
            case GlobalEnums.eInsectType.Caterpillar:
                isNight = ((InsectColorEnum.cCaterpillar)p).ToString().Equals("BLUE");
                break;
            case GlobalEnums.eInsectType.Cockroach:
                isNight = ((InsectColorEnum.cCockroach)p).ToString().Equals("BLUE");
                break;
            case GlobalEnums.eInsectType.Fly:
                isNight = ((InsectColorEnum.cFly)p).ToString().Equals("BLUE");
                break;
            case GlobalEnums.eInsectType.LadyBug:
                isNight = ((InsectColorEnum.cLadyBug)p).ToString().Equals("BLUE");
                break;
            case GlobalEnums.eInsectType.Moth:
                isNight = ((InsectColorEnum.cMoth)p).ToString().Equals("PURPLE");
                break;
            case GlobalEnums.eInsectType.BigSpider:
                isNight = ((InsectColorEnum.cSpider)p).ToString().Equals("BLUE");
                break;
            default:
                isNight = false;
                break;
        }
        return isNight;
    }
}
