/*
 * Runs when the completion scene opens. It tallies filled floor cells per color and draws the
 * totals as pie slices. It then waits for a key and goes to the menu on game over, or to the next
 * level at a higher speed.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using UnityEngine.UI;

public class NextLevel : MonoBehaviour 
{
	[SerializeField] private Image [] images;
	[SerializeField] private Text text;

	// Use this for initialization
	void Start () 
	{
		LevelComplete();
	}

	//called when this level is complete
	public void LevelComplete()
	{
		animation.Play();
		Dictionary<Color, int> colors = new Dictionary<Color, int>();
		
		List<Entity> [,] entityGrid = Singleton<Grid>.Instance.EntityGrid;
		
		for (int x = 0; x < entityGrid.GetLength(0); x++)
		{
			for (int y=0; y < entityGrid.GetLength(1); y++)
			{
				foreach(Entity item in entityGrid[x, y])
				{
					if(item.gameObject.layer == LayerMask.NameToLayer("Floor"))
					{
						Floor floor = item.gameObject.GetComponent<Floor>();
						if(floor != null)
						{
							// Colors are counted only when their values match exactly.
							if(colors.ContainsKey(floor.FloorColor))
							{
								colors[floor.FloorColor]++;
							} else 
							{
								colors.Add(floor.FloorColor, 1);
							}
						}
					}
				}
			}
		}
		
		int i = 0;
		float angle = 0f;
		foreach (KeyValuePair<Color, int> item in colors)
		{
			// Each color's share of the filled positions becomes one slice. With 120 red and 80
			// blue cells, red fills 0.6 starting at 0 degrees and blue fills 0.4 starting at 216
			// degrees.
			float filled = (float)item.Value / Singleton<Level>.Instance.PositionsFilled;
			Color displayColor = item.Key;
			displayColor.a = 0.5f;
			
			// There must be at least as many images as distinct colors.
			images[i].color = displayColor;
			images[i].fillAmount = filled;
			images[i].transform.localEulerAngles = new Vector3 (0.0f, 0.0f, angle);//Top center.
			angle += 360f * filled;
			images[i].gameObject.SetActive(true);
			i++;
		}

		startTime = Time.realtimeSinceStartup;
	}

	float startTime;
	// Update is called once per frame
	void Update () 
	{
		if(Player.lives == 0)
		{
			text.text = "Game Over";
		}
		// Real time is used because time scale may be changed, and the two-second wait stops an
		// early keypress from skipping the screen.
		if(Time.realtimeSinceStartup >  startTime + 2 && Input.anyKeyDown)
		{
			if(Player.lives == 0)
			{
				Time.timeScale = 1f;
				Application.LoadLevel("Menu");
			}
			else
			{
				Level.levelCount += 1;
				// A level count of 1 gives speed 1, 2 gives 1.5 and 3 gives 2. The scenes cycle
				// through Level 2, 3, 4 and then 1.
				Time.timeScale = 1f + 0.5f * (Level.levelCount - 1);
				Application.LoadLevel("Level " + ((Level.levelCount % 4)+1));
			}
		}
	}
}
