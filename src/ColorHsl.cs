/*
 * Holds a color as integer hue in degrees plus saturation, lightness and alpha, converting from
 * and to Unity's RGB Color with the standard hexagonal HSL formulas. Property setters clamp, but
 * constructors store values as given.
 */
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
		// Channel order here does not matter; only max and min are taken.
		float[] channels = new float[]
		{
			c.r,
			c.b,
			c.g
		};
		float max = Mathf.Max(channels);
		float min = Mathf.Min(channels);
		float chroma = max - min;
		this._l = (max + min) / 2f;
		float hueSector = 0f;
		// Gray input: hue and saturation both become 0.
		if (chroma == 0f)
		{
			hueSector = 0f;
		}
		else if (max == c.r)
		{
			// Pure red (1,0,0): chroma 1, lightness 0.5, sector 0, so h is 0 and s is 1/(1-0) = 1.
			hueSector = (c.g - c.b) / chroma % 6f;
			if (hueSector < 0f)
			{
				hueSector += 6f;
			}
		}
		else if (max == c.g)
		{
			hueSector = (c.b - c.r) / chroma + 2f;
		}
		else if (max == c.b)
		{
			hueSector = (c.r - c.g) / chroma + 4f;
		}
		// Hue is truncated to whole degrees, so a sector of 0.999 gives 59.
		this._h = (int)(60f * hueSector);
		if (chroma == 0f)
		{
			this._s = 0f;
		}
		else
		{
			this._s = chroma / (1f - Mathf.Abs(2f * this._l - 1f));
		}
	}

	public Color getRGBColor()
	{
		// With h 120, s 1 and l 0.5: chroma 1, sector 2, intermediate 0, so the third branch gives
		// green 1, and offset 0 yields (0,1,0).
		float chroma = this._s * (1f - Mathf.Abs(2f * this._l - 1f));
		float hueSector = (float)this._h / 60f;
		float intermediate = chroma * (1f - Mathf.Abs(hueSector % 2f - 1f));
		float redBase = 0f;
		float greenBase = 0f;
		float blueBase = 0f;
		if (hueSector < 1f)
		{
			redBase = chroma;
			greenBase = intermediate;
		}
		else if (hueSector < 2f)
		{
			redBase = intermediate;
			greenBase = chroma;
		}
		else if (hueSector < 3f)
		{
			greenBase = chroma;
			blueBase = intermediate;
		}
		else if (hueSector < 4f)
		{
			greenBase = intermediate;
			blueBase = chroma;
		}
		else if (hueSector < 5f)
		{
			redBase = intermediate;
			blueBase = chroma;
		}
		else if (hueSector <= 6f)
		{
			redBase = chroma;
			blueBase = intermediate;
		}
		// The offset lifts all channels so the midpoint of the largest and smallest equals
		// lightness.
		float lightnessOffset = this._l - 0.5f * chroma;
		float r = redBase + lightnessOffset;
		float g = greenBase + lightnessOffset;
		float b = blueBase + lightnessOffset;
		return new Color(r, g, b, this._a);
	}

	public override string ToString()
	{
		// Integer hue is formatted with three decimals like the float parts.
		return string.Format("HSL({0:F3}, {1:F3}, {2:F3}, {3:F3})", new object[]
		{
			this._h,
			this._s,
			this._l,
			this._a
		});
	}
}
