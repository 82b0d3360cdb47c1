/*
 * Tests one script at a time in small scenes. Each test resets the engine and collects printed
 * lines. Scene loads a throwaway scene named Test, holding a 10 × 10 grid plus whatever the test
 * builds, and runs its first frame; objects made outside a scene wake at once. Frames here last
 * 0.01 s, so Run(s) makes s × 100 frames. Probe, an Explosion, records each one made and whether
 * it was destroyed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules that the jobs rest on, each script in a small scene of its own.
public class RuleTests
{
    readonly List<string> shown = new List<string>();

    public RuleTests()
    {
        Engine.Reset();
        // Probe.made is static, so it is cleared by hand so that earlier tests' explosions don't
        // count.
        Probe.made.Clear();
        Engine.Show = shown.Add;
    }

    // An explosion that records that it was made, and whether it was destroyed.
    class Probe : Explosion
    {
        public static List<Probe> made = new List<Probe>();
        public bool destroyed;
        /// <summary>
        /// Private messages still arrive because the stub's Engine.Find searches non-public methods
        /// from the actual class upward.
        /// </summary>
        void Awake() { made.Add(this); }
        void OnDestroy() { destroyed = true; }
    }

    static void Run(float seconds)
    {
        for (int i = 0; i < seconds * 100; i++) Engine.Frame(0.01f);
    }

    // Loads a scene of a 10 x 10 grid and what build adds, and runs its first frame.
    static void Scene(System.Action build)
    {
        Engine.scenes["Test"] = () =>
        {
            // The grid's size is set before Awake, since nothing wakes until the builder returns.
            new GameObject("Grid").AddComponent<Grid>().Set("width", 10).Set("height", 10);
            build();
        };
        Application.LoadLevel("Test");
        Engine.Frame(0.01f);
    }

    static T Make<T>(string layer = "Default", float x = 0, float y = 0) where T : Component, new()
    {
        GameObject made = new GameObject(layer) { layer = LayerMask.NameToLayer(layer) };
        made.transform.position = new Vector3(x, y, 0);
        made.AddComponent<tk2dSprite>();
        return made.AddComponent<T>();
    }

    static Level MakeLevel()
    {
        return Make<Level>().Set("positionsFilledText", Make<Text>()).Set("livesText", Make<Text>()).Set("levelsText", Make<Text>());
    }

    static List<Entity> Cell(Vector2 position)
    {
        return Grid.Instance.GetEntities(position);
    }

    [Fact]
    public void KillMarksDeadAtOnceLeavesTheCellAtTheEndOfTheFrameAndTintsTheExplosionUnlessRainbow()
    {
        // A prefab: it never wakes, so only clones add to Probe.made.
        GameObject explosion = new GameObject("Explosion", true);
        explosion.AddComponent<tk2dSprite>();
        explosion.AddComponent<Probe>();
        Entity plain = null, rainbow = null;
        Scene(() =>
        {
            plain = Make<Entity>("Enemy", 1, 1).Set("destroyPrefab", explosion);
            rainbow = Make<Entity>("Enemy", 2, 2).Set("destroyPrefab", explosion).Set("rainbowExplosion", true);
        });
        Color red = new Color(1f, 0f, 0f);
        plain.GetComponent<tk2dSprite>().color = rainbow.GetComponent<tk2dSprite>().color = red;
        // The test expects Dead to be true at once, the entity to stay in its cell until the
        // end-of-frame destruction, and the explosion to take the red tint.
        plain.Kill();
        Assert.True(plain.Dead);
        Assert.Contains(plain, Cell(new Vector2(1, 1)));
        Assert.Equal(red, Probe.made[0].GetComponent<tk2dSprite>().color);
        Engine.Frame(0.01f);
        Assert.DoesNotContain(plain, Cell(new Vector2(1, 1)));

        rainbow.Kill(0.5f);
        // A second Kill while the first is pending must make no second explosion: Probe.made grows
        // from 1 to 2, not 3.
        rainbow.Kill(0.5f);
        Run(0.6f);
        Assert.Equal(2, Probe.made.Count);
        Assert.True(Probe.made[1].rainbowExplosion);
        Assert.Equal(Color.white, Probe.made[1].GetComponent<tk2dSprite>().color);

        // Destroying an earlier grid after a later one awoke leaves the later one the instance.
        Grid first = Grid.Instance, later = new GameObject("Grid").AddComponent<Grid>();
        Object.DestroyImmediate(first.gameObject);
        Assert.Same(later, Grid.Instance);
    }

    [Fact]
    public void LevelClampsItsCountAndCompletesOnce()
    {
        Level level = null;
        // An empty builder, so completing loads a blank scene whose header the test can count.
        Engine.scenes["Level Complete"] = () => { };
        Scene(() => level = MakeLevel());
        // The test expects values clamped into 0..200: -3 gives 0, and 250 and 300 give 200.
        // Reaching 200 twice must load Level Complete only once.
        level.PositionsFilled = -3;
        Assert.Equal(0, level.PositionsFilled);
        level.PositionsFilled = 250;
        level.PositionsFilled = 100;
        level.PositionsFilled = 300;
        Assert.Equal(200, level.PositionsFilled);
        Engine.Frame(0.01f);
        Assert.Single(shown, "== Level Complete ==");
    }

    [Fact]
    public void SpawnerTurnsLeftBottomRightTopAndKeepsItsSideWhenNotClockwise()
    {
        GameObject routine = new GameObject("Routine", true);
        routine.AddComponent<Entity>();
        // The sides are in the order left, bottom, right, top, matching the spawner's fields
        // below.
        Vector2[] sides = { new Vector2(1, 5), new Vector2(5, 1), new Vector2(8, 5), new Vector2(5, 8) };
        SpawnController spawner = null;
        Scene(() =>
        {
            spawner = Make<SpawnController>();
            spawner.spawnTime = 1f;
            spawner.routines = new[] { routine };
            spawner.leftLocation = sides[0];
            spawner.bottomLocation = sides[1];
            spawner.rightLocation = sides[2];
            spawner.topLocation = sides[3];
        });
        // The first spawn's side is found by its one occupied cell; each later second should fill
        // the next side in this order.
        int first = System.Array.FindIndex(sides, side => Cell(side).Count == 1);
        Run(0.5f);
        for (int turn = 1; turn < 4; turn++)
        {
            Run(1f);
            Assert.Single(Cell(sides[(first + turn) % 4]));
        }
        // Not clockwise, the next 2 s are expected to bring the first side's cell to three.
        spawner.clockwise = false;
        Run(2f);
        Assert.Equal(3, Cell(sides[first]).Count);
    }

    [Fact]
    public void OrbColorsNamesTeamsFromOneWrapsControllerZeroAndGreysAtSaturationZero()
    {
        Assert.Equal("Red", OrbColors.GetTeamName(1));
        Assert.Equal(OrbColors.GetPlayerColor(8), OrbColors.GetPlayerColor(0));
        Assert.NotEqual(OrbColors.GetPlayerColor(1), OrbColors.GetPlayerColor(0));
        Color grey = OrbColors.GetOrbColor(2, 0f);
        // At saturation 0 the test expects grey on all three channels, 0.3 + 0.2 × the hue of the
        // full colour.
        Assert.Equal(0.3f + 0.2f * new HSBColor(OrbColors.GetOrbColor(2)).hue, grey.r, 3);
        Assert.Equal(new[] { grey.r, grey.r }, new[] { grey.g, grey.b });
    }

    [Fact]
    public void HsbGivesBackItsColourInEverySectorAndSinPingPongMeetsItsEnds()
    {
        // One colour per hue sector: red, green or blue is largest, with the other two in both
        // orders. Alpha 0.5 must survive the round trip.
        float[][] orders = { new[] { 0.9f, 0.4f, 0.2f }, new[] { 0.4f, 0.9f, 0.2f }, new[] { 0.2f, 0.9f, 0.4f },
            new[] { 0.2f, 0.4f, 0.9f }, new[] { 0.4f, 0.2f, 0.9f }, new[] { 0.9f, 0.2f, 0.4f } };
        foreach (float[] c in orders)
        {
            Color back = new HSBColor(new Color(c[0], c[1], c[2], 0.5f)).ToColor();
            Assert.Equal(c, new[] { back.r, back.g, back.b }, (a, b) => System.Math.Abs(a - b) < 0.001f);
            Assert.Equal(0.5f, back.a);
        }
        Color from = new Color(0f, 0f, 0f), to = new Color(1f, 1f, 1f);
        // With length 0.7, t 0 gives factor (1 − cos 0) / 2 = 0, t 0.7 gives (1 − cos π) / 2 = 1,
        // and t 1.4 gives 0 again.
        Assert.Equal(from, ElevenTools.SinPingPong(from, to, 0f, 0.7f));
        Assert.Equal(1f, ElevenTools.SinPingPong(from, to, 0.7f, 0.7f).r, 3);
        Assert.Equal(0f, ElevenTools.SinPingPong(from, to, 1.4f, 0.7f).r, 3);
    }

    [Fact]
    public void DontDestroyKeepsTheFirstThroughALoadAndDestroysALaterNamesake()
    {
        // Both scenes build the same Music object; A's must survive loading B, and B's newcomer is
        // expected to be destroyed.
        Engine.scenes["A"] = Engine.scenes["B"] = () =>
        {
            GameObject music = new GameObject("Music");
            music.AddComponent<Probe>();
            music.AddComponent<DontDestroy>();
        };
        Application.LoadLevel("A");
        Engine.Frame(0.01f);
        Application.LoadLevel("B");
        Engine.Frame(0.01f);
        Assert.Equal(new[] { false, true }, Probe.made.Select(probe => probe.destroyed));
    }

    [Fact]
    public void SmoothFollowClosesATenthOfTheGapInOneFixedStep()
    {
        tk2dSprite target = Make<tk2dSprite>("Default", 10, 20);
        SmoothFollowTransform follower = Make<SmoothFollowTransform>().Set("target", target);
        follower.transform.position = new Vector3(0, 0, -10);
        // One 0.02 s frame is exactly one fixed step, so FixedUpdate runs once. A tenth of the gap
        // moves x from 0 to 1 and y from 0 to 2, and z stays.
        Engine.Frame(0.02f);
        Assert.Equal(1f, follower.transform.position.x, 4);
        Assert.Equal(2f, follower.transform.position.y, 4);
        Assert.Equal(-10f, follower.transform.position.z);
    }

    [Fact]
    public void AFloorTileSwingsBetweenItsDarkerAndLighterShadeInAWave()
    {
        Color color = new Color(0.2f, 0.6f, 0.9f);
        Floor near = null, far = null;
        Scene(() =>
        {
            MakeLevel();
            near = Make<Floor>("Floor", 1, 1);
            far = Make<Floor>("Floor", 4, 1);
            near.FloorColor = far.FloorColor = color;
        });
        List<float> blues = new List<float>();
        for (int i = 0; i < 100; i++)
        {
            Engine.Frame(0.01f);
            blues.Add(near.GetComponent<tk2dSprite>().color.b);
            // Tiles three cells apart must differ on every frame, so the swing depends on
            // position.
            Assert.NotEqual(near.GetComponent<tk2dSprite>().color, far.GetComponent<tk2dSprite>().color);
        }
        // The darker shade has 0.2 less brightness, the lighter 0.2 more, clamped at 1.
        Assert.Equal(0.7f, blues.Min(), 2);
        Assert.Equal(1f, blues.Max(), 2);
    }

    [Fact]
    public void ParticleOrdererSetsItsSortingLayerOnlyWhileUpdateWhilePlaying()
    {
        Renderer renderer = Make<Renderer>();
        renderer.gameObject.AddComponent<ParticleSystem>();
        ParticleOrderer orderer = renderer.gameObject.AddComponent<ParticleOrderer>().Set("sortingLayerName", "Front");
        // With updateWhilePlaying still false, a frame leaves the renderer's layer untouched.
        Engine.Frame(0.01f);
        Assert.Null(renderer.sortingLayerName);
        orderer.Set("updateWhilePlaying", true);
        Engine.Frame(0.01f);
        Assert.Equal("Front", renderer.sortingLayerName);
    }
}
