/*
 * Counts a UI Text up from 0 to a target over two seconds after StartAnim, as a score line, a kill
 * line, or a bare number added onto the label's current value.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TextIncrementAnim : MonoBehaviour
{
	private Text _label;

	private int _count;

	private int _current;

	private int _previous;

	private bool _isScore;

	private bool _isKill;

	private float _progress;

	private bool started;

	private void Start()
	{
		this._label = base.GetComponent<Text>();
	}

	public void StartAnim(int count, bool score = false, bool kill = false)
	{
		this._count = count;
		this._isScore = score;
		this._isKill = kill;
		this._current = 0;
		this._previous = 0;
		this._progress = 0f;
		this.started = true;
	}

	private void Update()
	{
		if (!this.started)
		{
			return;
		}
		// Progress grows by half the frame time; Lerp clamps at 1, so count 100 shows 50 at 0.5
		// and 100 after two seconds, and updates stop once progress passes 2, about four seconds
		// in.
		this._progress += Time.deltaTime / 2f;
		this._previous = this._current;
		this._current = Mathf.FloorToInt(Mathf.Lerp(0f, (float)this._count, this._progress));
		if (this._isScore)
		{
			this._label.text = TextManager.translate["res_score"] + this._current;
		}
		else if (this._isKill)
		{
			this._label.text = TextManager.translate["res_killedInsect"] + this._current;
		}
		else
		{
			// Adds only the change since last frame, so the label must already hold an integer.
			this._label.text = (int.Parse(this._label.text) + (this._current - this._previous)).ToString();
		}
		if (this._progress > 2f)
		{
			this.started = false;
		}
	}

	private IEnumerator Anim()
	{
		int i = 0;
		while (i < this._count + ((!this._isScore && !this._isKill) ? 0 : 1))
		{
			yield return new WaitForSeconds(0.1f);
			i++;
			if (this._isScore)
			{
				this._label.text = TextManager.translate["res_score"] + this._progress;
			}
			else if (this._isKill)
			{
				this._label.text = TextManager.translate["res_killedInsect"] + i;
			}
			else
			{
				this._label.text = (int.Parse(this._label.text) + this._progress).ToString();
			}
		}
		yield break;
	}
}
