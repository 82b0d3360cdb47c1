/*
 * Sends any directly started scene through "Main" first, then returns to it.
 */
using UnityEngine;

public class LoadMain : MonoBehaviour 
{
	void Awake()
	{
		if(!MainController.Loaded)
		{
			MainController.LevelToLoad = Application.loadedLevelName;
			Application.LoadLevel("Main");
		}
	}
}
