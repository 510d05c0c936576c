/*
 * Shows one index entry in a pop-up: Set copies an IndexElement's icon and texts, scales the icon
 * by insect type, lists up to three open achievements and clears the entry's "new" mark. NextItem
 * and PreviousItem step through the index list by asking indexScript to show another position.
 * Escape destroys the pop-up.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpIndex : MonoBehaviour {

    public IndexScript indexScript;
    /// <summary>
    /// Position of the shown entry among indexScript.ListInsect.content's children.
    /// </summary>
    public int posList;

    public Image icnInsect;
    public Text txtName;
    public Text txtDesc;
    public AchievementItem[] achievements;
    public GameObject pnl_achievement;
    public Text txt_nodisplay;

    public void Set(IndexElement element)
    {
        PluginScript.Instance.track(Application.loadedLevelName + "/Index/ShowElement");
        icnInsect.sprite = element.icnInsect.GetComponent<Image>().sprite;
        txtName.text = element.txtName.text;
        txtDesc.text = element.txtDesc.text;
        posList = element.index;
        // Each insect type gets its own icon scale, and types not listed here use full size.
        switch(element._type) {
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

        int[] achievementIds = AchievementsFactory.I.GetAchievementsInsect(3, element._type, element._pattern);
        // All three slots are reactivated first because an earlier Set may have hidden some.
        for(int i = 0; i< 3; i++)
            achievements[i].gameObject.SetActive(true);

        // A first id of -1 means no achievement is left for this insect; later -1 ids only hide
        // their own slot.
        if (achievementIds[0] == -1)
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
                if (achievementIds[i] != -1)
                {
                    achievements[i].SetAchieve(achievementIds[i]);
                }
                else {
                    achievements[i].gameObject.SetActive(false);
                }
                
            }
        }

        // The new flag is keyed by the string built from type and pattern; it is cleared on the
        // first view and the element's new icon is hidden.
        if (Globals.Instance.newInsect[Common.BuildString(element._type, element._pattern)])
        {
            Globals.Instance.newInsect[Common.BuildString(element._type, element._pattern)] = false;
            element.icnNew.SetActive(false);
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            Close();
    }

    /// <summary>
    /// Wraps from the last child to 0. When PopUpNewElement returns false, posList is advanced here
    /// and the next position is tried. Example: with 20 children and posList 19, it tries 0; if
    /// that fails, posList becomes 0 and it tries 1.
    /// </summary>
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

    /// <summary>
    /// Mirrors NextItem backwards: from 0 it wraps to the last child, and each position that fails
    /// moves posList down one more.
    /// </summary>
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
