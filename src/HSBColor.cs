/*
 * Converts between RGB and hue, saturation and brightness. The Color constructor finds the largest
 * channel, measures hue from it in sixths and scales hue to 0..1; ToColor splits hue back into six
 * sectors to rebuild the channels. Alpha passes through unchanged. A grey gives delta 0, so hue
 * and saturation are 0; black also gives saturation 0.
 */
using UnityEngine;

/// <summary>
/// A colour as hue, saturation, brightness and alpha, each 0 to 1.
/// </summary>
public struct HSBColor
{
	public float hue;
	public float saturation;
	public float brightness;
	public float alpha;

	public HSBColor(float hue, float saturation, float brightness)
	{
		this.hue = hue;
		this.saturation = saturation;
		this.brightness = brightness;
		alpha = 1f;
	}

	public HSBColor(Color color)
	{
		float max = Mathf.Max(color.r, color.g, color.b);
		float delta = max - Mathf.Min(color.r, color.g, color.b);

		hue = 0f;
		if(delta > 0f)
		{
			if(max == color.r) hue = (color.g - color.b) / delta;
			else if(max == color.g) hue = 2f + (color.b - color.r) / delta;
			else hue = 4f + (color.r - color.g) / delta;
			// Adding 6 keeps a red-max hue positive: r 1, g 0, b 0.5 gives -0.5, then 5.5 / 6 ≈
			// 0.917.
			hue = (hue + 6f) % 6f / 6f;
		}
		saturation = max > 0f ? delta / max : 0f;
		brightness = max;
		alpha = color.a;
	}

	/// <summary>
	/// Saturation and brightness are clamped into 0..1, so they may be pushed past the ends.
	/// </summary>
	public Color ToColor()
	{
		float s = Mathf.Clamp01(saturation);
		float v = Mathf.Clamp01(brightness);
		float h = hue * 6f;
		// The % 6 folds hue 1 into sector 0 with f 0, so it gives the same colour as hue 0.
		int sector = (int)h % 6;
		float f = h - (int)h;
		float p = v * (1f - s);
		float q = v * (1f - s * f);
		float t = v * (1f - s * (1f - f));

		switch (sector)
		{
			case 0: return new Color(v, t, p, alpha);
			case 1: return new Color(q, v, p, alpha);
			case 2: return new Color(p, v, t, alpha);
			case 3: return new Color(p, q, v, alpha);
			case 4: return new Color(t, p, v, alpha);
			default: return new Color(v, p, q, alpha);
		}
	}
}
