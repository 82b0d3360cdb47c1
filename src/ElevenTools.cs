using UnityEngine;

public class ElevenTools
{
	/// <summary>
	/// Like Mathf.PingPong(t, length), but sine-eased and on colours: from at t = 0, to at t = length, and from
	/// again at 2 length.
	/// </summary>
	public static Color SinPingPong(Color from, Color to, float t, float length)
	{
		return Color.Lerp(from, to, (1f - Mathf.Cos(t / length * Mathf.PI)) / 2f);
	}
}
