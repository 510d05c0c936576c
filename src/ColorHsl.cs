using UnityEngine;

public class ColorHsl
{
	private int _h;

	private float _s;

	private float _l;

	private float _a;

	public int h
	{
		get
		{
			return this._h;
		}
		set
		{
			if (value > 360)
			{
				value = 360;
			}
			if (value < 0)
			{
				value = 0;
			}
			this._h = value;
		}
	}

	public float s
	{
		get
		{
			return this._s;
		}
		set
		{
			if (value > 1f)
			{
				value = 1f;
			}
			if (value < 0f)
			{
				value = 0f;
			}
			this._s = value;
		}
	}

	public float l
	{
		get
		{
			return this._l;
		}
		set
		{
			if (value > 1f)
			{
				value = 1f;
			}
			if (value < 0f)
			{
				value = 0f;
			}
			this._l = value;
		}
	}

	public float a
	{
		get
		{
			return this._a;
		}
		set
		{
			if (value > 1f)
			{
				value = 1f;
			}
			if (value < 0f)
			{
				value = 0f;
			}
			this._a = value;
		}
	}

	public ColorHsl()
	{
		this._h = 0;
		this._s = (this._l = 0f);
		this._a = 1f;
	}

	public ColorHsl(int _h, float _s, float _l)
	{
		this._h = _h;
		this._s = _s;
		this._l = _l;
		this._a = 1f;
	}

	public ColorHsl(int _h, float _s, float _l, float _a) : this(_h, _s, _l)
	{
		this._a = _a;
	}

	public ColorHsl(ColorHsl c)
	{
		this._h = c._h;
		this._s = c._s;
		this._l = c._l;
		this._a = c._a;
	}

	public ColorHsl(Color c)
	{
		this._a = c.a;
		float[] array = new float[]
		{
			c.r,
			c.b,
			c.g
		};
		float num = Mathf.Max(array);
		float num2 = Mathf.Min(array);
		float num3 = num - num2;
		this._l = (num + num2) / 2f;
		float num4 = 0f;
		if (num3 == 0f)
		{
			num4 = 0f;
		}
		else if (num == c.r)
		{
			num4 = (c.g - c.b) / num3 % 6f;
			if (num4 < 0f)
			{
				num4 += 6f;
			}
		}
		else if (num == c.g)
		{
			num4 = (c.b - c.r) / num3 + 2f;
		}
		else if (num == c.b)
		{
			num4 = (c.r - c.g) / num3 + 4f;
		}
		this._h = (int)(60f * num4);
		if (num3 == 0f)
		{
			this._s = 0f;
		}
		else
		{
			this._s = num3 / (1f - Mathf.Abs(2f * this._l - 1f));
		}
	}

	public Color getRGBColor()
	{
		float num = this._s * (1f - Mathf.Abs(2f * this._l - 1f));
		float num2 = (float)this._h / 60f;
		float num3 = num * (1f - Mathf.Abs(num2 % 2f - 1f));
		float num4 = 0f;
		float num5 = 0f;
		float num6 = 0f;
		if (num2 < 1f)
		{
			num4 = num;
			num5 = num3;
		}
		else if (num2 < 2f)
		{
			num4 = num3;
			num5 = num;
		}
		else if (num2 < 3f)
		{
			num5 = num;
			num6 = num3;
		}
		else if (num2 < 4f)
		{
			num5 = num3;
			num6 = num;
		}
		else if (num2 < 5f)
		{
			num4 = num3;
			num6 = num;
		}
		else if (num2 <= 6f)
		{
			num4 = num;
			num6 = num3;
		}
		float num7 = this._l - 0.5f * num;
		float r = num4 + num7;
		float g = num5 + num7;
		float b = num6 + num7;
		return new Color(r, g, b, this._a);
	}

	public override string ToString()
	{
		return string.Format("HSL({0:F3}, {1:F3}, {2:F3}, {3:F3})", new object[]
		{
			this._h,
			this._s,
			this._l,
			this._a
		});
	}
}
