/*
 * Holds inspector-edited settings only, with no behaviour: a numeric sku, a team ID string,
 * translated name, description and seven keyword strings, and texture arrays grouped under
 * Captures by device size.
 */
using UnityEngine;
using System.Collections.Generic;

public class IosXML : MonoBehaviour
{
    [Header("Config")]
    public int sku;
    public string teamID = "YOUR_TEAM_ID";
    public TranslatedString app_name;
    public TranslatedString descr;
    public bool mixedKeywords;
    [Header("Captures")]
    public Texture[] iphone4;
    public Texture[] iphone5;
    public Texture[] iphone6;
    public Texture[] iphone6Plus;
    public Texture[] ipad;
    [Header("Keywords")]
    public TranslatedString keyword1;
    public TranslatedString keyword2;
    public TranslatedString keyword3;
    public TranslatedString keyword4;
    public TranslatedString keyword5;
    public TranslatedString keyword6;
    public TranslatedString keyword7;

    /// <summary>
    /// Public, so Unity still serializes both lists, but they are kept out of the inspector.
    /// </summary>
    [HideInInspector]
    public List<string> pathTranslates;
    [HideInInspector]
    public List<int> pathTranslatei;
}
