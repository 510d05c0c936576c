/*
 * Combo popup: SetCombo fills the label and the number, and the object destroys itself 0.3 seconds
 * after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboAnim : MonoBehaviour
{
    public Text comboTxt;
    public Text comboNb;

    private float life;

    void Start()
    {
        life = 0.0f;

    }

    public void SetCombo(int combo)
    {
        // The %1s placeholder is removed from the translated text because the count is shown
        // separately in comboNb.
        comboTxt.text = TextManager.translate["res_combo"].Replace("%1s", string.Empty);
        comboNb.text = combo.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        life += Time.deltaTime;

        if(life >= 0.3f)
        {
            Destroy(gameObject);
        }
    }
}
