/*
 * Plays the example's scenes end to end through Engine frames of 1/60 s and key presses. It
 * asserts on the lines that the screen and speaker print and on grid cells. Each test resets the
 * engine's statics, refills the scene builders and routes printing into shown. Parallel runs are
 * off because all of this state is static.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game's jobs, played through the example's own scenes with frames and key presses.
public class GameTests
{
    readonly List<string> shown = new List<string>();

    public GameTests()
    {
        Engine.Reset();
        // Reset empties Engine.scenes, so the builders are added back after it.
        Program.Scenes();
        // This is set after Reset, which puts Show back to Console.WriteLine.
        Engine.Show = shown.Add;
    }

    void Run(float seconds)
    {
        for (int i = 0; i < seconds * 60; i++) Engine.Frame(1f / 60);
    }

    void Press(string key, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            Engine.Press(key);
            Engine.Frame(1f / 60);
        }
    }

    void StartGame()
    {
        Application.LoadLevel("Main");
        Run(0.1f);
        Press("Space");
        Run(0.1f);
    }

    static List<Entity> Cell(int x, int y)
    {
        return Grid.Instance.GetEntities(new Vector2(x, y));
    }

    [Fact]
    public void MainLoadsMenuKeepingTheMusicAndAKeyStartsLevelOne()
    {
        StartGame();
        Assert.Equal(new[] { "== Main ==", "== Menu ==", "== Level 1 ==", "Spaces Filled: 0/200", "Lives: 5", "Level 1" }, shown);
        Assert.NotNull(MusicControl.Instance);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ALevelOpenedDirectlyGoesThroughMainAndBack()
    {
        Application.LoadLevel("Level 3");
        Run(0.1f);
        Assert.Equal(new[] { "== Level 3 ==", "== Main ==", "== Level 3 ==" }, shown.Take(3));
        Assert.Single(Cell(2, 2).OfType<Player>());
    }

    [Fact]
    public void AStepPaintsItsCellAndPlaysTheSideCueAndAStepIntoTheWallIsUndone()
    {
        StartGame();
        Press("Down", 2);
        Run(0.1f);
        Player player = Cell(2, 1).OfType<Player>().Single();
        Assert.Equal(OrbColors.GetPlayerColor(2), Cell(2, 1).OfType<Floor>().Single().FloorColor);
        // Skip(6) passes over StartGame's six lines.
        Assert.Equal(new[] { "♪ bottom", "Spaces Filled: 1/200" }, shown.Skip(6));
        Assert.NotEqual(Color.white, player.GetComponent<tk2dSprite>().color);
        Run(0.5f);
        Assert.Equal(Color.white, player.GetComponent<tk2dSprite>().color);
    }

    [Fact]
    public void TwoHundredCellsOpenTheResultsAndAKeyAfterTwoSecondsStartsTheNextLevel()
    {
        StartGame();
        // From (2, 2) this walks 19 + 9 × (1 + 19) = 199 steps, snaking over rows 2 to 11 and
        // entering a new cell each time; the start cell is never entered.
        Press("Right", 19);
        for (int row = 0; row < 9; row++)
        {
            Press("Up");
            Press(row % 2 == 0 ? "Left" : "Right", 19);
        }
        // Repainting filled cells at 199 leaves the count at 199.
        Press("Right");
        Press("Left");
        Run(0.1f);
        Assert.DoesNotContain("== Level Complete ==", shown);
        // This step reaches (1, 11), a new cell, and makes the 200th.
        Press("Left");
        Run(0.1f);
        List<string> slices = shown.Where(line => line.StartsWith("Image")).ToList();
        Assert.Single(shown, "== Level Complete ==");
        Assert.Equal(3, slices.Count);
        Assert.Equal(1f, slices.Sum(line => float.Parse(line.Split(' ').Last(), CultureInfo.InvariantCulture)), 3);
        Press("Space");
        Assert.DoesNotContain("== Level 2 ==", shown);
        // The test expects Space before two seconds to be ignored, and Space after Run(2f) to load
        // Level 2.
        Run(2f);
        Press("Space");
        Assert.Equal("== Level 2 ==", shown.Last(line => line.StartsWith("==")));
        Assert.Equal(1, Level.levelCount);
    }

    [Fact]
    public void DyingBringsANewPlayerUntilTheLastLifeShowsGameOverAndAKeyReturnsToMenu()
    {
        StartGame();
        Run(10f);
        // Five steps up and one left reach (1, 7), the left spawn point.
        Press("Up", 5);
        Press("Left");
        Run(0.1f);
        Assert.Contains("Lives: 4", shown);
        Assert.Single(Cell(1, 7).OfType<Player>(), player => !player.Dead);
        for (int life = 4; life > 0; life--)
        {
            Press("Right");
            Press("Left");
            Run(0.1f);
        }
        Assert.Contains("Game Over", shown);
        Run(2f);
        Press("Space");
        Assert.Equal("== Menu ==", shown.Last());
        Assert.Equal(1f, Time.timeScale);
    }
}
