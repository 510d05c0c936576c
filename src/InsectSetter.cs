/*
 * The look of one kind of insect, kept on its object in InsectFactory (Fly, Ant, ...). The
 * object's child "body" is the model body: its scale, which Insect also gives to its collider,
 * and its sprite renderer's sorting. patterns holds the body sprite of each colour pattern,
 * numbered as in InsectColorEnum, and nightPattern is the pattern spawned at night.
 * SetGameObject puts a pattern's sprite and the model's scale and sorting on an insect's body.
 */
using UnityEngine;

public class InsectSetter : MonoBehaviour {
	public Sprite[] patterns;
	public int nightPattern;

	/// <summary>
	/// Dresses go, an insect's bug_body, as this kind in the given pattern. A pattern with no
	/// sprite of its own keeps the model body's sprite.
	/// </summary>
	public void SetGameObject(GameObject go, int pattern){
		Transform body = transform.FindChild("body");
		SpriteRenderer model = body.GetComponent<SpriteRenderer>();
		SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
		Sprite sprite = model.sprite;
		if (patterns != null && pattern >= 0 && pattern < patterns.Length && patterns[pattern] != null)
			sprite = patterns[pattern];
		sr.enabled = true;
		sr.sprite = sprite;
		sr.sortingLayerName = model.sortingLayerName;
		sr.sortingOrder = model.sortingOrder;
		go.transform.localScale = body.localScale;
	}
}
