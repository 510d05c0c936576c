/*
 * On Start, sets the sibling Text's font to the picker's language-based choice; a missing picker
 * is found by scene search and a missing Text by GetComponent, in edit mode too.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(Text))]
public class FontText : MonoBehaviour {
    public FontPicker fontPicker;
    public Text t;

	void Start () {
        if (fontPicker == null) fontPicker = FindObjectOfType(typeof(FontPicker)) as FontPicker;
        if (t == null) t = GetComponent<Text>();
        t.font = fontPicker.font;
	}
}
