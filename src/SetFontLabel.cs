/*
 * At start, a UI Text gets FontManager's SystemFont when the translated system language is in
 * DIRTY_LANGS; any other language keeps the label's own font.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SetFontLabel : MonoBehaviour
{

    public static readonly List<SystemLanguage> DIRTY_LANGS=new List<SystemLanguage>{
        SystemLanguage.Greek,
        SystemLanguage.Korean,
        SystemLanguage.Japanese,
        SystemLanguage.Polish,
        SystemLanguage.Russian,
        SystemLanguage.Vietnamese,
        SystemLanguage.ChineseSimplified,
        SystemLanguage.ChineseTraditional
};

    void Start()
    {
        Text label = GetComponent<Text>();

        if (DIRTY_LANGS.Contains(TextManager.translate.systemLanguage))
        {
            label.font = FontManager.Instance.SystemFont;
            // The font's own material is set along with the font so the glyphs come from the new
            // font.
            label.material = FontManager.Instance.SystemFont.material;
        }
    }
}
