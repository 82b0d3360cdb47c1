/*
 * Holds a fixed palette and derives player, team and orb colors from it by index.
 */
using UnityEngine;

public class OrbColors  
{	
	static Color [] colors = new Color [] {new Color(249f / 255f, 37f / 255f, 111 / 255f, 1.0f), //red
		new Color(95 / 255f, 217f / 255f, 238 / 255f, 1.0f), //blue
		new Color(249f / 255f, 153f / 255f, 0f) , //orange
		new Color(161f / 255f, 226f / 255f, 47 / 255f), //green
		new Color(1f, 247 / 255f, 54f / 255f), //yellow
		new Color(174f / 255f, 129f / 255f, 1f), //purple
		new Color(0, 1f, 197f / 255f), //turquoise
		new Color(1f, 73f / 255f, 1f)}; //pink
	
	static string [] colorNames = new string [] {"Red", "Blue", "Orange", "Green", "Yellow", "Purple", "Turquoise", "Pink"};
	
	public static int Length {get {return 6;}}
	
	public static string GetTeamName(int colorID)
	{
		// Team IDs start at 1, so ID 1 returns "Red".
		return colorNames[colorID-1];
	}
	
	public static HSBColor GetPlayerHSBColor(int controllerID)
	{
		// Shifts the ID down by one with wraparound: controller 1 gets entry 0, and controller 0
		// gets the last entry.
		HSBColor newColor = new HSBColor(colors[(controllerID + colors.Length - 1) % colors.Length]);
		newColor.saturation *= 1.25f;
		return newColor;
	}
	
	public static Color GetPlayerColor(int controllerID)
	{
		return GetPlayerHSBColor(controllerID).ToColor();
	}

	public static Color GetRandomOrbColor()
	{
		// Random.Range with integer arguments excludes its upper bound, so only indices 0 to 5 are
		// chosen.
		return GetOrbColor(Random.Range(0, Length), 1f);
	}
	
	public static Color GetOrbColor(int index, float saturation = 1f)
	{
		HSBColor color = new HSBColor(colors[index]);
		float  value = 0.3f + 0.2f * color.hue;
		
		// Blends from the shade built from value toward the palette color. A saturation of 1 gives
		// the palette color itself, and 0 gives that shade.
		return Color.Lerp(new HSBColor(1f, 0f, value).ToColor(),color.ToColor(), saturation);
	}
}
