/*
 * Lets AppOfTheDayU5 push a downloaded icon into the sibling RawImage and make it visible.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class AppOfTheDayTexture : MonoBehaviour
{
	public void SetTexture(Texture texture)
	{
		base.GetComponent<RawImage>().enabled = true;
		base.GetComponent<RawImage>().texture = texture;
	}
}
