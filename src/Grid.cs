/*
 * Keeps an entity list per whole-number cell of a width × height board. Awake builds the lists
 * from both fields, so they must be set before it runs, and GetEntities rounds a position to its
 * cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class Grid : Singleton<Grid>
{
	[SerializeField] private int width;
	[SerializeField] private int height;

	//the entities standing in each cell, by the cell's x and y.
	List<Entity>[,] entityGrid;
	public List<Entity>[,] EntityGrid { get { return entityGrid; } }

	protected override void Awake()
	{
		base.Awake();
		entityGrid = new List<Entity>[width, height];
		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				entityGrid[x, y] = new List<Entity>();
			}
		}
	}

	public List<Entity> GetEntities(Vector2 position)
	{
		return entityGrid[Mathf.RoundToInt(position.x), Mathf.RoundToInt(position.y)];
	}
}
