//the sides that routines start from.
public enum StartPosition
{
	top,
	bottom,
	left,
	right
}
