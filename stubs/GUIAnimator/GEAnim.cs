// Stand-in for the GUI Animator asset's GEAnim component: moves its object in from m_MoveIn.BeginPos and back out, and fades its Image in.
using System;
using UnityEngine;
using UnityEngine.UI;

public class GEAnim : MonoBehaviour
{
	[Serializable]
	public class Move
	{
		public Vector3 BeginPos;
		public float Delay;
		public float Time = 1f;
	}

	[Serializable]
	public class Fade
	{
		public bool Enable;
		public float Time = 1f;
	}

	public Move m_MoveIn = new Move();
	public Move m_MoveOut = new Move();
	public Fade m_FadeIn = new Fade();

	Vector3 restPos;
	float restAlpha = 1f;
	Image image;

	bool moving;
	Vector3 moveFrom;
	Vector3 moveTo;
	float moveDelay;
	float moveTime;
	float moveClock;

	bool fading;
	float fadeTime;
	float fadeClock;

	void Awake()
	{
		restPos = transform.localPosition;
		image = GetComponent<Image>();
		if (image != null)
			restAlpha = image.color.a;
	}

	// From BeginPos to where the object stood when it woke.
	public void MoveIn()
	{
		transform.localPosition = m_MoveIn.BeginPos;
		StartMove(m_MoveIn, m_MoveIn.BeginPos, restPos);
		if (m_FadeIn.Enable && image != null)
		{
			fading = true;
			fadeTime = m_FadeIn.Time / GEAnimSystem.Instance.m_GUISpeed;
			fadeClock = 0f;
			SetAlpha(0f);
		}
	}

	// From where the object stands back out to BeginPos.
	public void MoveOut()
	{
		StartMove(m_MoveOut, transform.localPosition, m_MoveIn.BeginPos);
	}

	void StartMove(Move settings, Vector3 from, Vector3 to)
	{
		moving = true;
		moveFrom = from;
		moveTo = to;
		moveDelay = settings.Delay / GEAnimSystem.Instance.m_GUISpeed;
		moveTime = settings.Time / GEAnimSystem.Instance.m_GUISpeed;
		moveClock = 0f;
	}

	// Unscaled time: the pause menu moves in while the game's time stands still.
	void Update()
	{
		float dt = UnityEngine.Time.unscaledDeltaTime;
		if (moving)
		{
			moveClock += dt;
			if (moveClock >= moveDelay)
			{
				float t = moveTime > 0f ? (moveClock - moveDelay) / moveTime : 1f;
				transform.localPosition = Vector3.Lerp(moveFrom, moveTo, t);
				moving = t < 1f;
			}
		}
		if (fading)
		{
			fadeClock += dt;
			float t = fadeTime > 0f ? fadeClock / fadeTime : 1f;
			SetAlpha(restAlpha * Mathf.Clamp01(t));
			fading = t < 1f;
		}
	}

	void SetAlpha(float alpha)
	{
		Color c = image.color;
		c.a = alpha;
		image.color = c;
	}
}
