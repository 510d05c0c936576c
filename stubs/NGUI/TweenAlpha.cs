// Stand-in for NGUI's TweenAlpha: plays its SpriteRenderer's alpha from `from` to `to` (forward) or back (reverse) after `delay`, then calls onFinished.
using UnityEngine;
using UnityEngine.Events;

public class TweenAlpha : MonoBehaviour
{
	public float from = 1f;
	public float to = 0f;
	public float duration = 1f;
	public float delay = 0f;
	// the calls the prefab holds for the tween's end, in either direction
	public UnityEvent onFinished = new UnityEvent();

	float factor;
	int direction = 1;
	float waited;

	// How far along the tween is, 0 (from) to 1 (to).
	public float tweenFactor
	{
		get { return factor; }
		set { factor = Mathf.Clamp01(value); }
	}

	public void PlayForward()
	{
		Play(1);
	}

	public void PlayReverse()
	{
		Play(-1);
	}

	void Play(int dir)
	{
		direction = dir;
		waited = 0f;
		enabled = true;
	}

	void Update()
	{
		if (waited < delay)
		{
			waited += Time.deltaTime;
			return;
		}
		factor = duration > 0f ? Mathf.Clamp01(factor + direction * Time.deltaTime / duration) : (direction > 0 ? 1f : 0f);
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		if (sr != null)
		{
			Color c = sr.color;
			c.a = Mathf.Lerp(from, to, factor);
			sr.color = c;
		}
		if (factor == (direction > 0 ? 1f : 0f))
		{
			enabled = false;
			onFinished.Invoke();
		}
	}
}
