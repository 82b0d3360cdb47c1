// The start: it does the engine's part and no more. It builds each scene's objects and prefabs in code (art is
// a plain sprite, cues are blank clips), runs frames at about 60 a second and turns typed lines into key presses;
// the stand-in's screen and speaker print to the console.
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Templates made with prefab set: they stay out of the world and get no messages until cloned.
    /// </summary>
    static GameObject playerPrefab, floorPrefab, explosionPrefab, routinePrefab;

    public static void Main(string[] args)
    {
        // LoadLevel only queues the name, and the first Engine.Frame builds it from Engine.scenes,
        // so Scenes must fill that dictionary first.
        Scenes();
        Application.LoadLevel(args.Length > 0 ? args[0] : "Main");
        BlockingCollection<string> typed = new BlockingCollection<string>();
        // A background reader keeps a blocking ReadLine from stalling frames; CompleteAdding at
        // end of input lets the loop see IsCompleted.
        new Thread(() => { for (string line; (line = System.Console.ReadLine()) != null;) typed.Add(line); typed.CompleteAdding(); }) { IsBackground = true }.Start();
        // "up", "down", "left" and "right" press that button; any other line presses a plain key.
        for (int last = 60; last > 0; Thread.Sleep(16))
        {
            string line;
            // At most one line is taken per frame, title-cased so that "  UP" becomes "Up" and
            // "space" becomes "Space".
            if (typed.TryTake(out line)) Engine.Press(CultureInfo.InvariantCulture.TextInfo.ToTitleCase(line.Trim().ToLower()));
            else if (typed.IsCompleted) last--;
            // Each pass is 1/60 s of game time, whatever the sleep took; once input has ended and
            // drained, 60 more frames run.
            Engine.Frame(1f / 60);
        }
    }

    public static void Scenes()
    {
        explosionPrefab = Make("Explosion", "Default", true);
        explosionPrefab.AddComponent<Explosion>();
        explosionPrefab.AddComponent<ParticleSystem>();
        explosionPrefab.AddComponent<Renderer>();
        // Set writes the named field by reflection, private or not, and returns its target, so
        // calls chain.
        explosionPrefab.AddComponent<ParticleOrderer>().Set("updateWhilePlaying", true);
        floorPrefab = Make("Floor", "Floor", true);
        floorPrefab.AddComponent<Floor>();
        playerPrefab = Make("Player", "Player", true);
        playerPrefab.AddComponent<PlayerMovement>().Set("up", OrbColors.GetPlayerColor(1)).Set("down", OrbColors.GetPlayerColor(2))
            .Set("left", OrbColors.GetPlayerColor(3)).Set("right", OrbColors.GetPlayerColor(4))
            .Set("floorPrefab", floorPrefab.GetComponent<Floor>()).Set("destroyPrefab", explosionPrefab);
        routinePrefab = Make("Routine", "Enemy", true);
        routinePrefab.AddComponent<Entity>();
        // The colour is picked once per Scenes call, and Instantiate copies component fields, so
        // every clone of this prefab starts with this colour.
        routinePrefab.GetComponent<tk2dSprite>().color = OrbColors.GetRandomOrbColor();

        // Builders run with building on, so nothing they make wakes before the builder returns;
        // fields set after AddComponent are in place for Awake.
        Engine.scenes["Main"] = () =>
        {
            new GameObject("Main").AddComponent<MainController>();
            GameObject music = new GameObject("Music");
            // One blank clip per StartPosition name, in value order, so cues[(int)position] is
            // named after that side and prints as "♪ bottom".
            music.AddComponent<MusicControl>().Set("cues", System.Array.ConvertAll(System.Enum.GetNames(typeof(StartPosition)), side => new AudioClip { name = side }));
            music.AddComponent<AudioSource>();
            music.AddComponent<DontDestroy>();
        };
        Engine.scenes["Menu"] = () =>
        {
            new GameObject("Menu").AddComponent<StartGame>();
            new GameObject("LoadMain").AddComponent<LoadMain>();
        };
        for (int n = 1; n <= 4; n++) Engine.scenes["Level " + n] = BuildLevel;
        Engine.scenes["Level Complete"] = () =>
        {
            GameObject results = new GameObject("Results");
            results.AddComponent<Animation>();
            // Inactive slices stay asleep through the load; an Image prints its line only when its
            // object is activated later.
            Image[] slices = new Image[4];
            for (int i = 0; i < slices.Length; i++)
            {
                GameObject slice = new GameObject("Slice");
                slice.SetActive(false);
                slices[i] = slice.AddComponent<Image>();
            }
            results.AddComponent<NextLevel>().Set("images", slices).Set("text", Label("Level Complete"));
        };
    }

    // 24 x 14 cells: walls round the border, the routines come in mid-side, and 200 cells are left to fill.
    static void BuildLevel()
    {
        new GameObject("Grid").AddComponent<Grid>().Set("width", 24).Set("height", 14);
        // The border takes 2 × 24 + 2 × 12 = 72 wall cells, leaving 22 × 12 = 264 inside.
        for (int x = 0; x < 24; x++)
            for (int y = 0; y < 14; y++)
                if (x == 0 || y == 0 || x == 23 || y == 13) Make("Wall", "Wall").AddComponent<Entity>().transform.position = new Vector3(x, y, 0);
        new GameObject("Level").AddComponent<Level>().Set("positionsFilledText", Label("")).Set("livesText", Label(""))
            .Set("levelsText", Label("")).Set("playerPrefab", playerPrefab.GetComponent<Player>());
        // Given the prefab's Player, Instantiate returns the clone's Player, so the camera follows
        // the new player at (2, 2).
        Object player = Object.Instantiate(playerPrefab.GetComponent<Player>(), new Vector3(2, 2, 0), Quaternion.identity);
        new GameObject("Camera").AddComponent<SmoothFollowTransform>().Set("target", player);
        SpawnController spawner = new GameObject("Spawner").AddComponent<SpawnController>();
        spawner.spawnTime = 3f;
        spawner.routines = new[] { routinePrefab };
        // Each spawn point is mid-side, one cell inside the wall.
        spawner.leftLocation = new Vector2(1, 7);
        spawner.bottomLocation = new Vector2(12, 1);
        spawner.rightLocation = new Vector2(22, 7);
        spawner.topLocation = new Vector2(12, 12);
        new GameObject("LoadMain").AddComponent<LoadMain>();
    }

    static GameObject Make(string name, string layer, bool prefab = false)
    {
        GameObject made = new GameObject(name, prefab) { layer = LayerMask.NameToLayer(layer) };
        made.AddComponent<tk2dSprite>();
        return made;
    }

    static Text Label(string text)
    {
        // Text prints only when its object is live and active, so a label made during building
        // prints nothing for its first value.
        Text label = new GameObject("Text").AddComponent<Text>();
        label.text = text;
        return label;
    }
}
