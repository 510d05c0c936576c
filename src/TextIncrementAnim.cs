using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TextIncrementAnim : MonoBehaviour
{
	private Text _t;

	private int _c;

	private int _current;

	private int _previous;

	private bool _s;

	private bool _k;

	private float _d;

	private bool started;

	private void Start()
	{
		this._t = base.GetComponent<Text>();
	}

	public void StartAnim(int count, bool score = false, bool kill = false)
	{
		this._c = count;
		this._s = score;
		this._k = kill;
		this._current = 0;
		this._previous = 0;
		this._d = 0f;
		this.started = true;
	}

	private void Update()
	{
		if (!this.started)
		{
			return;
		}
		this._d += Time.deltaTime / 2f;
		this._previous = this._current;
		this._current = Mathf.FloorToInt(Mathf.Lerp(0f, (float)this._c, this._d));
		if (this._s)
		{
			this._t.text = TextManager.translate["res_score"] + this._current;
		}
		else if (this._k)
		{
			this._t.text = TextManager.translate["res_killedInsect"] + this._current;
		}
		else
		{
			this._t.text = (int.Parse(this._t.text) + (this._current - this._previous)).ToString();
		}
		if (this._d > 2f)
		{
			this.started = false;
		}
	}

	private IEnumerator Anim()
	{
		int i = 0;
		while (i < this._c + ((!this._s && !this._k) ? 0 : 1))
		{
			yield return new WaitForSeconds(0.1f);
			i++;
			if (this._s)
			{
				this._t.text = TextManager.translate["res_score"] + this._d;
			}
			else if (this._k)
			{
				this._t.text = TextManager.translate["res_killedInsect"] + i;
			}
			else
			{
				this._t.text = (int.Parse(this._t.text) + this._d).ToString();
			}
		}
		yield break;
	}
}
