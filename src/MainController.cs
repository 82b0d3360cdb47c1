/*
 * Marks startup as done and loads the remembered scene, which is "Menu" unless LoadMain recorded
 * another. The static fields survive scene loads.
 */
using UnityEngine;

public class MainController : MonoBehaviour 
{
	static bool loaded = false;
	public static bool Loaded { get { return loaded; } private set { loaded = value; } }

	static string levelToLoad = "Menu";
	public static string LevelToLoad { get { return levelToLoad; } set { levelToLoad = value; } }

	void Awake()
	{
		Loaded = true;
		Application.LoadLevel(levelToLoad);
	}
}
