/*
 * Tracks how many floor spaces are filled out of a fixed 200 and shows that count along with lives
 * and the level number. It opens the completion scene once every space is filled or no lives
 * remain. Player deaths arrive through a static event that is subscribed in Start and removed in
 * OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Level : Singleton<Level>
{
    public static int levelCount = 0;
    [SerializeField] private Text positionsFilledText;
    [SerializeField] private Text livesText;
    [SerializeField] private Text levelsText;
    [SerializeField] private int positionsFilled;
    /// <summary>
    /// Once complete, any further sets are ignored. The value is clamped, so setting 205 stores
    /// 200, which marks completion and loads the completion scene only once.
    /// </summary>
    public int PositionsFilled { get { return positionsFilled; } set { if (!complete) { positionsFilled = Mathf.Clamp(value, 0, positionsToFill); positionsFilledText.text = "Spaces Filled: " + PositionsFilled + "/" + positionsToFill; if (positionsFilled == positionsToFill) { complete = true; Application.LoadLevelAdditiveAsync("Level Complete"); } } } }
    [SerializeField] private UnityEvent levelComplete;
    [SerializeField] private UnityEvent gameOver;
    [SerializeField] private Player playerPrefab;
    private bool complete = false;
    int positionsToFill = 200;

    // Use this for initialization
    void Start()
    {
        PositionsFilled = 0;

        Player.playerDied += PlayerDied;
    }

    void OnDestroy()
    {
        Player.playerDied -= PlayerDied;
    }

    void Update()
    {
        livesText.text = "Lives: " + Player.lives;
        levelsText.text = "Level " + (levelCount + 1);
    }

    void PlayerDied(Vector2 pos)
    {
        if (Player.lives > 0)
        {
            Instantiate(playerPrefab, pos, Quaternion.identity);
        }
        else
        {
            Application.LoadLevelAdditiveAsync("Level Complete");
        }
    }
}
