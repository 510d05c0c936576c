using UnityEngine;
using UnityEngine.UI;

public class PopUpIndex : MonoBehaviour {

    public IndexScript indexScript;
    public int posList;

    public Image icnInsect;
    public Text txtName;
    public Text txtDesc;
    public AchievementItem[] achievements;
    public GameObject pnl_achievement;
    public Text txt_nodisplay;

    public void Set(IndexElement e)
    {
        PluginScript.Instance.track(Application.loadedLevelName + "/Index/ShowElement");
        icnInsect.sprite = e.icnInsect.GetComponent<Image>().sprite;
        txtName.text = e.txtName.text;
        txtDesc.text = e.txtDesc.text;
        posList = e.index;
        switch(e._type) {
            case GlobalEnums.eInsectType.Egg:
                icnInsect.rectTransform.localScale = new Vector3(0.35f, 0.35f);
            break;
            case GlobalEnums.eInsectType.Ant:
                icnInsect.rectTransform.localScale = new Vector3(0.7f, 0.7f);
            break;
            case GlobalEnums.eInsectType.Cockroach:
                icnInsect.rectTransform.localScale = new Vector3(0.6f, 0.6f);
            break;
            case GlobalEnums.eInsectType.Fly:
                icnInsect.rectTransform.localScale = new Vector3(0.6f, 0.6f);
            break;
            case GlobalEnums.eInsectType.BigFly:
                icnInsect.rectTransform.localScale = new Vector3(0.8f, 0.8f);
            break;
            case GlobalEnums.eInsectType.LadyBug:
                icnInsect.rectTransform.localScale = new Vector3(0.65f, 0.65f);
            break;
            case GlobalEnums.eInsectType.Cocoon:
                icnInsect.rectTransform.localScale = new Vector3(0.8f, 0.8f);
            break;
            default:         
                icnInsect.rectTransform.localScale = Vector3.one;
            break;
        }

        int[] achiev = AchievementsFactory.I.GetAchievementsInsect(3, e._type, e._pattern);
        for(int i = 0; i< 3; i++)
            achievements[i].gameObject.SetActive(true);

        if (achiev[0] == -1)
        {
            //ya está conseguido
            pnl_achievement.SetActive(false);
            txt_nodisplay.enabled = true;
        }
        else
        {
            pnl_achievement.SetActive(true);
            txt_nodisplay.enabled = false;
            for (int i = 0; i < 3; i++)
            {
                if (achiev[i] != -1)
                {
                    achievements[i].SetAchieve(achiev[i]);
                }
                else {
                    achievements[i].gameObject.SetActive(false);
                }
                
            }
        }

        if (Globals.Instance.newInsect[Common.BuildString(e._type, e._pattern)])
        {
            Globals.Instance.newInsect[Common.BuildString(e._type, e._pattern)] = false;
            e.icnNew.SetActive(false);
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            Close();
    }

    public void NextItem()
    {
        if (posList == indexScript.ListInsect.content.childCount-1)
        {
            if(!indexScript.PopUpNewElement(this, 0)) {
                posList = 0;
                NextItem();
            }
        }
        else {
            if(!indexScript.PopUpNewElement(this, posList+1)){
                posList++;
                NextItem();
            } 
        }
    }

    public void PreviousItem()
    {
        if (posList == 0)
        {
            if(!indexScript.PopUpNewElement(this, indexScript.ListInsect.content.childCount - 1)){
                posList = indexScript.ListInsect.content.childCount - 1;
                PreviousItem();
            }
        }
        else
            if(!indexScript.PopUpNewElement(this, posList - 1)){
            posList--;
            PreviousItem();
        }
    }

    public void Close()
    {
        Destroy(gameObject);
    }
}
