/*
 * Drives the game from standard input: Start registers the two scene builders with Engine and
 * loads MainMenuScene, then Main reads one command per line until the input ends or
 * Application.quitting is set. The wait, tap, hold, swipe and click commands advance the frame
 * loop through Engine.Step. The touch commands set Input.touching and Input.mousePosition just
 * before a frame, so the game's detectors see mouse presses, drags and releases. The scene
 * builders create objects with Make, Shown and Prefab, and fill component fields by reflection
 * through Add.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The Unity host's part: builds MainMenuScene and SampleScene, runs frames, and turns typed commands into touches and clicks.
public static class Host
{
    const string Commands = "commands: wait S | tap X Y | hold X Y | swipe X1 Y1 X2 Y2 | click Start|Exit|Restart|MainMenu | look";

    public static void Main()
    {
        Start();
        string line;
        while (!Application.quitting && (line = Console.ReadLine()) != null)
        {
            // Repeated spaces are dropped. An empty line gives no words, so FirstOrDefault returns
            // null and the default case prints the usage.
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Numbers parse with the invariant culture, so 0.5 takes a dot in any locale. A
            // missing word throws IndexOutOfRangeException and a non-number throws
            // FormatException, both caught below.
            float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
            try
            {
                switch (w.FirstOrDefault())
                {
                    case "wait": Wait(F(1)); break;
                    case "tap": Tap(F(1), F(2)); break;
                    case "hold": Hold(F(1), F(2)); break;
                    case "swipe": Swipe(F(1), F(2), F(3), F(4)); break;
                    case "click": Click(w[1]); break;
                    case "look": Look(); break;
                    default: Console.WriteLine(Commands); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine(Commands);
            }
        }
    }

    public static void Start()
    {
        Engine.scenes["MainMenuScene"] = MainMenuScene;
        Engine.scenes["SampleScene"] = SampleScene;
        Engine.Start("MainMenuScene");
    }

    public static void Wait(float seconds)
    {
        // This counts frames, not seconds: round(seconds × 60), so wait 0.4 runs 24 frames and
        // wait 0.005 runs none. With Time.timeScale at 0 the frames still run, but Time.deltaTime
        // is 0, so no game time passes.
        for (int i = 0; i < Math.Round(seconds * 60); i++)
            Engine.Step();
    }

    /// <summary>
    /// A touch in a frame after none reads as GetMouseButtonDown. A second touch in the next frame
    /// reads as a held drag to the new position.
    /// </summary>
    static void Touch(float x, float y)
    {
        Input.touching = true;
        Input.mousePosition = new Vector3(x, y, 0);
        Engine.Step();
    }

    static void Lift()
    {
        Input.touching = false;
        Engine.Step();
    }

    public static void Tap(float x, float y)
    {
        Touch(x, y);
        Lift();
    }

    /// <summary>
    /// The touch lasts 26 frames in all. TouchNHoldDetector's default holdTime of 0.3 s passes
    /// about 18 frames in, so OnHold fires and the release gives no tap.
    /// </summary>
    public static void Hold(float x, float y)
    {
        Touch(x, y);
        Wait(0.4f);
        Lift();
    }

    /// <summary>
    /// This takes three frames: press at the start, drag to the end, release there. For example,
    /// swipe 540 500 540 900 moves 400 pixels up, which SwipeDetector reports as SWIPE_UP.
    /// </summary>
    public static void Swipe(float x1, float y1, float x2, float y2)
    {
        Touch(x1, y1);
        Touch(x2, y2);
        Lift();
    }

    // A button is pressed when its scene has it: the menu's, or the game-over panel's while it shows.
    public static void Click(string button)
    {
        // FindObjectOfType sees active objects only, so Start and Exit work only where a
        // MenuScript is active.
        var menu = UnityEngine.Object.FindObjectOfType<MenuScript>();
        if (button == "Start" && menu)
            menu.StartPressed();
        else if (button == "Exit" && menu)
            menu.ExitPressed();
        else if (button == "Restart" && GameObject.Find("Restart"))
            PauseMenu.pauseMenu.Restart();
        else if (button == "MainMenu" && GameObject.Find("MainMenu"))
            PauseMenu.pauseMenu.MainMenu();
        else
            Console.WriteLine("no " + button + " button here");
        Engine.Step();
    }

    public static void Look()
    {
        foreach (var gameObject in Engine.objects.Where(o => o.activeInHierarchy))
        {
            var image = gameObject.GetComponent<Image>();
            var line = gameObject.GetComponent<LineRenderer>();
            // What an object shows is the first found of: its SpriteRenderer's sprite name, its
            // Image's sprite name or the word image, its Text, then its LineRenderer's points.
            // Objects with none of these are skipped.
            string shows = gameObject.GetComponent<SpriteRenderer>()?.sprite.name
                ?? (image != null ? image.sprite?.name ?? "image" : null)
                ?? gameObject.GetComponent<Text>()?.text
                ?? (line != null ? "line " + string.Join(" ", line.positions) : null);
            if (shows == null)
                continue;
            // With the stub camera's 192 pixels per unit and its centre at 540, 960, a world point
            // (1.8, 6) prints as 886 2112.
            Vector3 p = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            Console.WriteLine($"{gameObject.name} {p.x:0} {p.y:0}: {shows}");
        }
    }

    static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(x, y, 0);
        if (parent != null)
            gameObject.transform.SetParent(parent.transform);
        return gameObject;
    }

    // Inspector values, private [SerializeField] fields included, set as Unity's serializer sets them.
    static T Add<T>(GameObject gameObject, params object[] fields) where T : Component, new()
    {
        // Scene builders run while Engine.loading is set, so AddComponent does not wake the
        // component yet, and its Awake later sees these fields already filled.
        var component = gameObject.AddComponent<T>();
        // fields holds name, value pairs. A name not found on T makes GetField return null and
        // SetValue throw, and an odd count throws at fields[i + 1].
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        return component;
    }

    static GameObject Prefab<T>(string name, bool animated, params object[] fields) where T : ObjectSuperClass, new()
    {
        var prefab = Shown(name, 0, 0);
        // The prefab is kept inactive so it neither runs nor is found by tag, while Instantiate
        // makes active copies.
        prefab.SetActive(false);
        prefab.tag = "Object";
        prefab.AddComponent<BoxCollider2D>();
        if (animated)
            prefab.AddComponent<Animator>();
        Add<T>(prefab, fields);
        return prefab;
    }

    static GameObject Shown(string name, float x, float y, GameObject parent = null)
    {
        var gameObject = Make(name, x, y, parent);
        gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        return gameObject;
    }

    static void MainMenuScene()
    {
        Make("Main Camera").AddComponent<Camera>();
        var gameManager = Make("GameManager");
        gameManager.SetActive(false);
        Add<GameLoader>(Make("GameLoader"), "gameManager", gameManager.AddComponent<GameManager>());
        Add<Score>(Make("Score"));
        var cutscene = Make("Cutscene");
        cutscene.AddComponent<Image>();
        Add<MenuScript>(Make("Menu"), "cutscene", cutscene);
    }

    static void SampleScene()
    {
        Make("Main Camera").AddComponent<Camera>();
        Add<ScrollBackground>(Shown("Background", 0, 0));
        var lanes = Make("Lanes");
        // Lane moves only objects whose x equals its own, so obstacles must sit at exactly -1.8, 0
        // or 1.8.
        foreach (float x in new[] { -1.8f, 0, 1.8f })
            Add<Lane>(Make("Lane", x, 6, lanes));
        var cleaningArea = Make("CleaningArea", 0, -3);
        // The box spans x -2.8 to 2.8 and y -3.8 to -2.2, across all three lanes. A default 1 × 1
        // box touches it while its centre is within 1.3 of y -3.
        cleaningArea.AddComponent<BoxCollider2D>().size = new Vector2(5.6f, 1.6f);
        Add<CleaningArea>(cleaningArea);
        Make("GradeArea", 0, -2).AddComponent<Animator>();
        Add<ObstacleManager>(Make("ObstacleManager"),
            "cupPrefab", Prefab<Object_Cup>("Cup", true, "sprites", new[] { new Sprite("Cup") }),
            "drunkPrefab", Prefab<Object_DrunkGuy>("DrunkGuy", true, "sprites", new[] { new Sprite("DrunkGuy") }),
            "liquidPrefab", Prefab<Object_Liquid>("Spill", false),
            "sofaPrefab", Prefab<Object_Sofa>("Sofa", false, "sprites", new[] { new Sprite("Sofa") }),
            "tablePrefab", Prefab<Object_Table>("Table", false));
        Add<MusicController>(Make("MusicController"), "musicName", "Play_Song");
        var input = Make("Input");
        Add<TouchNHoldDetector>(input);
        Add<SwipeDetector>(input);
        var drawInput = Make("DrawInput");
        Shown("TapRenderer", 0, -6, drawInput);
        Shown("HoldRenderer", 0, -6, drawInput);
        Add<LineRenderer>(Make("SwipeRenderer", 0, 0, drawInput));
        Add<DrawInput>(drawInput);
        var outOfBounds = Make("OutOfBounds", 0, -7);
        outOfBounds.AddComponent<BoxCollider2D>().size = new Vector2(20, 2);
        Add<OutOfBounds>(outOfBounds);
        var pauseMenu = Make("PauseMenu");
        var panel = Make("Image", 0, 0, pauseMenu);
        Add<Image>(panel);
        Add<Text>(Make("YourScore", 0, 1, panel));
        foreach (string name in new[] { "CleanLevel", "Restart", "MainMenu" })
            Add<Image>(Make(name, 0, 0, pauseMenu));
        Add<PauseMenu>(pauseMenu, "polaroids", new[] { new Sprite("Polaroid0"), new Sprite("Polaroid1"), new Sprite("Polaroid2") });
        Add<Score>(Make("Score"));
    }
}
