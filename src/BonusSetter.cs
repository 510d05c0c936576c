/*
 * Holds the look of one bonus kind and copies it onto a target object. It sets the animation on or
 * off, the body sprite, and the sorting layer, order and scale taken from this template's child
 * named body.
 */
using UnityEngine;

public class BonusSetter : MonoBehaviour {
	public Sprite BodySprite;
	public AnimationClip anim;
	public bool IsAnimated;
	public bool DontChange;
    public bool useRigidbody;
	
	public void SetGameObject(GameObject go){
		// With DontChange set, the target keeps its current appearance.
		if (DontChange)return;
		go.GetComponent<Animation>().enabled = IsAnimated;
		go.GetComponent<SpriteRenderer>().enabled = true;
        go.GetComponent<SpriteRenderer>().sprite = BodySprite;
        go.GetComponent<SpriteRenderer>().sortingLayerName = transform.FindChild("body").GetComponent<SpriteRenderer>().sortingLayerName;
        go.GetComponent<SpriteRenderer>().sortingOrder = transform.FindChild("body").GetComponent<SpriteRenderer>().sortingOrder;
        go.transform.localScale = transform.FindChild("body").localScale;
	}
}
