// A plain stand-in for 2D Toolkit's sprite, not the toolkit itself: it keeps its tint and sorting order and draws nothing.
using UnityEngine;

public class tk2dSprite : Component
{
    public Color color = Color.white;
    public int SortingOrder;
}
