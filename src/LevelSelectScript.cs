/*
 * Each row of the level list: SetElement labels the row and stores its level, availability and
 * position, and SelectLevel makes it the launcher's current choice and saves the scroll position.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectScript : MonoBehaviour {

    public Text txt_element;
    private int level;
    private bool available;
    private int id;

    /// <summary>
    /// Above 1, the level number replaces "%s"; otherwise " - %s" is removed. Example: format "X -
    /// %s" with 30 gives "X - 30", and with 0 gives "X". Negative FreeStyle numbers keep the sign
    /// only until level is made absolute below.
    /// </summary>
    public void SetElement(string labelFormat, int levelNumber, bool isAvailable, int index)
    {
        if (levelNumber > 1)
        {
            name = labelFormat.Replace("%s",levelNumber.ToString());
            txt_element.text = labelFormat.Replace("%s", levelNumber.ToString());
        }
        else {
            name = labelFormat.Replace(" - %s", string.Empty);
            txt_element.text = labelFormat.Replace(" - %s", string.Empty);
        }
        available = isAvailable;
        if (levelNumber == Globals.Instance.start_level)
            txt_element.color = new Color(0.7176471f, 0.99607843f, 0.5803922f);
        else
            txt_element.color = Color.white;
        level = Mathf.Abs(levelNumber);
        GetComponent<Button>().interactable = available;
        id = index;
    }

    public void SelectLevel()
    {
        // Level 0 maps to start level 1.
        Globals.Instance.start_level = (level > 0) ? level : 1;
        LauncherScript launcher = FindObjectOfType<LauncherScript>();
        launcher.current_level_l.text = txt_element.text;
        launcher.current_level_s.text = txt_element.text;
        launcher.current_select.txt_element.color = Color.white;
        txt_element.color = new Color(0.7176471f, 0.99607843f, 0.5803922f);
        launcher.current_select = this;
        //Reproducir sonido de touch
        if (Globals.Instance.playSound.val)
            SoundEventManager.I.Play(AudioCollection.Instance.menu_clic, 0);

        // Example: id 10 of 31 rows gives 1 - 10/31 ≈ 0.677. Rows that are neither first nor among
        // the last two are nudged 0.02 toward the list's middle, so 10 (not above 15) gives ≈
        // 0.697.
        launcher.scrollPosition = 1.0f -((float)id / (float)(launcher.vertical_layout.childCount));
        if (id > 0 & id < launcher.vertical_layout.childCount - 2)
            launcher.scrollPosition += (id > launcher.vertical_layout.childCount / 2) ? -0.02f : 0.02f;

        launcher.HideScrolLView();
    }
}
