/*
 * While the pointer is held on this button, scrolls the linked ScrollRect up or down a fixed step
 * every frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public bool UpButton;

	public ScrollRect scroll;

	private bool _is_held;

	private float _speed;

	public void OnPointerDown(PointerEventData eventData)
	{
		this._is_held = true;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		this._is_held = false;
	}

	private void Start()
	{
		base.StartCoroutine(this.WaitForSettings());
	}

	private IEnumerator WaitForSettings()
	{
		yield return new WaitForSeconds(1f);
		// The step is set one second after Start as 0.25 over the content's child count, e.g. 5
		// children give 0.05 per frame; before that it is 0.
		this._speed = 0.25f / (float)this.scroll.content.childCount;
		yield break;
	}

	private void Update()
	{
		if (!this._is_held)
		{
			return;
		}
		if (this.UpButton)
		{
			this.scroll.verticalNormalizedPosition += this._speed;
		}
		else
		{
			this.scroll.verticalNormalizedPosition -= this._speed;
		}
	}
}
