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
        Text l = GetComponent<Text>();

        if (DIRTY_LANGS.Contains(TextManager.translate.systemLanguage))
        {
            l.font = FontManager.Instance.SystemFont;
            l.material = FontManager.Instance.SystemFont.material;
        }
    }
}
