// The start: does the engine's part for the game's scripts. It builds each scene's objects in code
// when the scene loads, with blank placeholders for the art, and plays one frame of 1/30 s for each
// line of standard input: the KeyCode names held in it and, optionally, the mouse position as x,y.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using IxvaRex;
using Unity.AI.Navigation;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public static class Host
{
    // The map pieces' layer: the enemies' sight is blocked by it.
    public const int MapLayer = 6;

    /// <summary>
    /// Reads standard input until it ends, then prints the name, position and yaw of the player and
    /// of each enemy in the scene.
    /// </summary>
    public static void Main(string[] args)
    {
        // The first argument names the first scene, "TitleScene" by default; Build gives every
        // scene except "MainScene" a GotoPlayScene object and nothing more.
        Start(args.Length > 0 ? args[0] : "TitleScene");
        // Declared outside the loop, so a line without an x,y pair keeps the last mouse position.
        Vector3 mouse = Vector3.zero;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Rebuilt for each line, so a key counts as held only on frames whose line names it;
            // Input compares it with the previous frame's set for GetKeyDown and GetKeyUp.
            List<KeyCode> held = new List<KeyCode>();
            // For example, "W D 320,240" holds W and D and sets the mouse to (320, 240, 0); an
            // empty line plays a frame with nothing held.
            foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                // Only a word with exactly one comma and two numbers is a mouse position: "1,2,3"
                // fails here and then fails as a key name.
                string[] xy = word.Split(',');
                if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                    && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
                {
                    mouse = new Vector3(x, y, 0);
                }
                else if (Enum.TryParse(word, out KeyCode key) && Enum.IsDefined(key))
                {
                    // Enum.IsDefined rejects a number such as "99", which Enum.TryParse accepts as
                    // a KeyCode value; the parse is case-sensitive, so "w" is unknown.
                    held.Add(key);
                }
                else
                {
                    // The word is skipped, and the frame still plays.
                    Console.Error.WriteLine("unknown key: " + word);
                }
            }
            // Each line counts as 1/30 s of game time, however fast the input arrives.
            Engine.Frame(1 / 30f, held, mouse);
        }
        // Null when the current scene has no player, as in the title scene.
        GameObject player = GameObject.Find("Player");
        if (player != null)
        {
            Console.WriteLine(Engine.Describe(player.transform));
        }
        // The Enemy template is not listed: Prefab took it out of the scene, so only its spawned
        // copies are found.
        foreach (Enemy enemy in UnityEngine.Object.FindObjectsOfType<Enemy>())
        {
            Console.WriteLine(Engine.Describe(enemy.transform));
        }
    }

    // A new run: the objects that live through it, then the first scene.
    public static void Start(string scene)
    {
        // The build hook must be set before LoadScene, because the load calls it.
        Engine.Reset();
        Engine.BuildScene = Build;
        GameObject sound = new GameObject("SoundManager");
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        soundManager.bgmAudioSource = Source("BGM", sound.transform);
        soundManager.seAudioSource = Source("SE", sound.transform);
        soundManager.bgmTitleClip = new AudioClip("Title");
        // Enum.GetNames orders names by value, so with members numbered 0, 1, 2 and on,
        // seClips[(int)member] is the clip named after that member.
        soundManager.seClips = Enum.GetNames(typeof(SoundManager.enum_se)).Select(n => new AudioClip(n)).ToList();
        // FadeScene's Awake marks it to survive scene loads.
        new GameObject("FadeScene").AddComponent<FadeScene>();
        // LoadScene only records the request; EndFrame performs the load and calls Build at once,
        // so the scene's objects exist before the first Frame.
        SceneManager.LoadScene(scene);
        Engine.EndFrame();
    }

    static void Build(string scene)
    {
        if (scene != "MainScene")
        {
            new GameObject("GotoPlayScene").AddComponent<GotoPlayScene>();
            return;
        }
        new GameObject("GameManager").AddComponent<InspectionGameManager>();

        TextAsset mapText = Text("map");
        GameObject map = new GameObject("Map");
        MapSystem mapSystem = map.AddComponent<MapSystem>();
        // Set by reflection, as the inspector would, before any Start runs on the first frame.
        Engine.Set(mapSystem, "createFlag", true);
        Engine.Set(mapSystem, "mapText", mapText);
        Engine.Set(mapSystem, "notEntryText", Text("notEntry"));
        Engine.Set(mapSystem, "itemText", Text("item"));
        // Each piece is a template outside the scene, so only the copies MapSystem makes from it
        // are updated or found.
        Engine.Set(mapSystem, "mapObjects", new[] { "DeadEnd", "Straight", "Corner", "T", "Cross", "StartGoal", "Door" }.Select(MapPiece).ToArray());
        Engine.Set(mapSystem, "itemObjects", new[] { Prefab("Key0"), Prefab("Key1"), Prefab("Stone") });
        Engine.Set(mapSystem, "mapCreateTransform", map.transform);
        Engine.Set(mapSystem, "itemCreateTransform", map.transform);

        // A second MapSystem, given only the enemy fields, sits beside the NavMeshSurface.
        GameObject spawner = new GameObject("EnemySpawner");
        spawner.AddComponent<NavMeshSurface>();
        MapSystem enemySystem = spawner.AddComponent<MapSystem>();
        // Instantiate copies only public and [SerializeField] fields, so the values set on this
        // template reach the spawned enemies only through such fields.
        GameObject enemy = Prefab("Enemy");
        enemy.AddComponent<NavMeshAgent>();
        enemy.AddComponent<Animator>();
        Enemy enemyScript = enemy.AddComponent<Enemy>();
        // Difficulty level 1 reads index 0, so levels 1 to 3 give 6, 8 and 10.
        Engine.Set(enemyScript, "searchLengthOffset", new float[] { 6, 8, 10 });
        // 1 << 6 = 64: a mask of the map layer alone.
        Engine.Set(enemyScript, "hitCheckLayer", (LayerMask)(1 << MapLayer));
        Engine.Set(enemySystem, "enemyMapText", Text("enemy"));
        Engine.Set(enemySystem, "enemyObject", enemy);
        Engine.Set(enemySystem, "enemyCreateTransform", spawner.transform);

        // The start cell of the map text, placed as MapSystem places it.
        int start = Array.IndexOf(mapText.text.Split(',', '\n'), "2");
        // Eight cells per row and 5 units per cell: index 19 is column 3, row 2, giving (15, 0,
        // 10); with no "2" cell, start is -1 and the position comes out (-5, 0, 0).
        Vector3 startPos = new Vector3(start % 8 * 5, 0, start / 8 * 5);
        new GameObject("StartPos").transform.position = startPos;
        GameObject player = new GameObject("Player");
        player.transform.position = startPos;
        player.AddComponent<PlayerMoveController>();
        // The AddComponent overload taking an instance attaches the object made here and calls its
        // Awake.
        player.AddComponent(new MdsCharaMove(9.81f));
        MdsWallSystem wallSystem = player.AddComponent<MdsWallSystem>();
        SoundFootsteps footsteps = player.AddComponent<SoundFootsteps>();
        footsteps.mdsWallSystem = wallSystem;
        footsteps.concres = new[] { "Concrete0", "Concrete1", "Concrete2" }.Select(n => new AudioClip(n)).ToList();
        // Named in the order of MdsWallSystem's distances: down, left, right, forward, back, up.
        footsteps.audioSources = new[] { "Down", "Left", "Right", "Forward", "Back", "Up" }.Select(n => Source(n, player.transform).gameObject).ToList();
        InputController input = player.AddComponent<InputController>();
        Engine.Set(input, "xSensitivity", 0.2f);
        Engine.Set(input, "ySensitivity", 0.2f);
    }

    /// <summary>
    /// Reads Maps/&lt;name&gt;.txt beside the executable; a missing file throws and ends the run.
    /// </summary>
    static TextAsset Text(string name) => new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Maps", name + ".txt")));

    /// <summary>
    /// Parenting keeps the new object's world position, the origin, and from then on it moves with
    /// the parent.
    /// </summary>
    static AudioSource Source(string name, Transform parent)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        return g.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Removed from the scene list, the template gets no Start or Update and is not found by Find;
    /// Instantiate still copies it.
    /// </summary>
    static GameObject Prefab(string name)
    {
        GameObject g = new GameObject(name);
        Engine.Prefab(g);
        return g;
    }

    // A blank map piece: a 5 x 5 floor whose top, at y = -0.6, lies below the enemies' sight ray,
    // which ends 0.5 lower than it starts.
    static GameObject MapPiece(string name)
    {
        GameObject g = Prefab(name);
        // The same layer as the enemies' hitCheckLayer mask, so their rays can hit the pieces.
        g.layer = MapLayer;
        BoxCollider floor = g.AddComponent<BoxCollider>();
        // A center of -1.1 and half height 0.5 put the box between y = -1.6 and y = -0.6.
        floor.center = new Vector3(0, -1.1f, 0);
        floor.size = new Vector3(5, 1, 5);
        return g;
    }
}
