using UnityEngine;
using UnityEngine.UI;

public class LevelSelectScript : MonoBehaviour {

    public Text txt_element;
    private int level;
    private bool available;
    private int id;

    public void SetElement(string n, int l, bool a, int i)
    {
        if (l > 1)
        {
            name = n.Replace("%s",l.ToString());
            txt_element.text = n.Replace("%s", l.ToString());
        }
        else {
            name = n.Replace(" - %s", string.Empty);
            txt_element.text = n.Replace(" - %s", string.Empty);
        }
        available = a;
        if (l == Globals.Instance.start_level)
            txt_element.color = new Color(0.7176471f, 0.99607843f, 0.5803922f);
        else
            txt_element.color = Color.white;
        level = Mathf.Abs(l);
        GetComponent<Button>().interactable = available;
        id = i;
    }

    public void SelectLevel()
    {
        Globals.Instance.start_level = (level > 0) ? level : 1;
        LauncherScript ls = FindObjectOfType<LauncherScript>();
        ls.current_level_l.text = txt_element.text;
        ls.current_level_s.text = txt_element.text;
        ls.current_select.txt_element.color = Color.white;
        txt_element.color = new Color(0.7176471f, 0.99607843f, 0.5803922f);
        ls.current_select = this;
        //Reproducir sonido de touch
        if (Globals.Instance.playSound.val)
            SoundEventManager.I.Play(AudioCollection.Instance.menu_clic, 0);

        ls.scrollPosition = 1.0f -((float)id / (float)(ls.vertical_layout.childCount));
        if (id > 0 & id < ls.vertical_layout.childCount - 2)
            ls.scrollPosition += (id > ls.vertical_layout.childCount / 2) ? -0.02f : 0.02f;

        ls.HideScrolLView();
    }
}
