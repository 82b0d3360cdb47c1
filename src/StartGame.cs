/*
 * Any key press resets lives, time scale and level count, then loads Level 1.
 */
using UnityEngine;

public class StartGame : MonoBehaviour {

    void Update()
    {
        if (Input.anyKeyDown)
        {
            Player.lives = 5;
            Time.timeScale = 1.0f;
            Level.levelCount = 0;
            Application.LoadLevel("Level 1");
        }
    }
}
