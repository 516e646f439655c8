// The start: does the engine's part on the stand-in (stubs/UnityEngine). It builds each scene that
// the scripts load, opens the menu (or the scene named as its argument), hands each action read from
// standard input to the script method that its button or pointer calls, and prints what the player
// would see. Materials, sprites and clips are blank placeholders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Saves go to the same folder under the temporary directory on every run, so a game saved in one
// run is found by the next; CreateDirectory leaves an existing folder as it is.
Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "night-survival");
Directory.CreateDirectory(Application.persistentDataPath);
// The first argument names the scene; Build knows Menu, 1, WinScene, CustomNight and Joystick, and
// any other name opens an empty scene where only wait works.
Scenes.Open(args.Length > 0 ? args[0] : "Menu");
Scenes.Show();
// Reads until end of input; a line of only spaces is skipped without echo, and each other line is
// echoed, run and followed by a fresh view of the scene.
for (string line; (line = Console.ReadLine()) != null;)
{
    // RemoveEmptyEntries lets repeated spaces pass, so "cam  2" splits into the action name and
    // one argument.
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length > 0)
    {
        Console.WriteLine("> " + line);
        Scenes.Act(words);
        Scenes.Show();
    }
}

public static class Scenes
{
    // The actions of the open scene, each wired to the method that its button or pointer calls.
    static readonly Dictionary<string, Action<string[]>> actions = new Dictionary<string, Action<string[]>>();

    /// <summary>
    /// Reset drops kept objects as well and sets the clock to zero; the one frame after loading
    /// lets the scene's Start methods run before the first Show. The list holds 1280 x 720 twice,
    /// and the menu test expects three distinct entries from it.
    /// </summary>
    public static void Open(string scene)
    {
        Engine.Reset();
        Engine.sceneBuilder = Build;
        Screen.resolutions = new[] { Mode(800, 600), Mode(1280, 720), Mode(1280, 720), Mode(1920, 1080) };
        Engine.Load(scene);
        Engine.Run(Time.deltaTime);
    }

    /// <summary>
    /// "wait 2.5" runs Math.Round(2.5 / 0.02) = 125 frames. Other actions get every word, the name
    /// at index 0, and one frame after, which resumes coroutines they started and carries out a
    /// LoadScene they asked for. A missing or bad argument throws, and the message is printed
    /// instead of ending the loop.
    /// </summary>
    public static void Act(string[] words)
    {
        try
        {
            if (words[0] == "wait")
            {
                Engine.Run(Number(words[1]));
            }
            else if (actions.TryGetValue(words[0], out Action<string[]> action))
            {
                action(words);
                Engine.Run(Time.deltaTime);
            }
            else
            {
                Console.WriteLine("no such action here: " + words[0]);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + e.Message);
        }
    }

    public static void Show()
    {
        // The time is the engine clock, a whole number of 0.02 s frames since Open.
        Console.WriteLine($"[{SceneManager.GetActiveScene().name}] {Time.time:0.00} s");
        List<string> rest = new List<string>();
        foreach (GameObject g in Object.FindObjectsOfType<GameObject>())
        {
            // ToArray runs Seen on every component before the next line clears the sounds; a lazy
            // query would find the list already empty.
            string[] seen = g.GetComponents<Component>().Select(Seen).Where(s => s != null).ToArray();
            // Each sound is reported once, in the Show just after it was played.
            g.GetComponent<AudioSource>()?.played.Clear();
            if (seen.Length > 0)
            {
                Console.WriteLine("  " + g.name + ": " + string.Join("; ", seen));
            }
            else
            {
                rest.Add(g.name);
            }
        }
        Console.WriteLine("  also shown: " + string.Join(", ", rest));
    }

    /// <summary>
    /// Gives null when a component has nothing to show. A plain Transform has no case, so only rect
    /// positions appear, and line breaks in a text are written as \n to keep each object on one
    /// line.
    /// </summary>
    static string Seen(Component c)
    {
        switch (c)
        {
            case Text text: return "\"" + text.text?.Replace("\n", "\\n") + "\"";
            case Dropdown dropdown: return "options " + string.Join(" | ", dropdown.options) + ", chosen " + dropdown.value;
            case Image image: return "colour " + image.color;
            case RectTransform rect: return "at " + rect.anchoredPosition;
            case Renderer renderer: return renderer.material?.name + " at " + c.transform.position;
            case Animator animator: return animator.state == null ? null : "playing " + animator.state;
            case AudioSource audio: return audio.played.Count == 0 ? null : "heard " + string.Join(", ", audio.played.Select(clip => clip?.name));
            case Joystick joystick: return $"input ({joystick.Horizontal:0.00}, {joystick.Vertical:0.00})";
            case Rigidbody body: return "velocity " + body.velocity;
            default: return null;
        }
    }

    /// <summary>
    /// Engine.Load calls this on each load, also when a script asks for a scene mid-run, so the
    /// table is emptied first and a scene's actions never outlive it; a name without a case builds
    /// nothing.
    /// </summary>
    static void Build(string scene)
    {
        actions.Clear();
        switch (scene)
        {
            case "Menu": Menu(); break;
            case "1": Night(); break;
            case "WinScene": Win(); break;
            case "CustomNight": CustomNight(); break;
            case "Joystick": JoystickScene(); break;
        }
    }

    static void Menu()
    {
        MainMenu menu = Add<MainMenu>("Main menu");
        menu.SceneName = "1";
        menu.resolutionDropdown = Add<Dropdown>("Resolution dropdown");
        menu.History = Hidden("History");
        menu.loadingScreen = Hidden("Loading screen");
        Add<DontDestroyOnLoad>("Music");
        // Both buttons call Play, true for a new game and false to continue the saved night.
        actions["new"] = a => menu.Play(true);
        actions["continue"] = a => menu.Play(false);
        actions["reset"] = a => menu.ResetData();
        actions["quality"] = a => menu.SetQuality(int.Parse(a[1]));
        // Sets the dropdown's value before SetResolution reads it, as picking an option would; a
        // word that is not a number throws and Act prints the error.
        actions["resolution"] = a =>
        {
            menu.resolutionDropdown.value = int.Parse(a[1]);
            menu.SetResolution(menu.resolutionDropdown.value);
        };
        actions["custom"] = a => menu.CustomNightProceed();
    }

    static void Night()
    {
        GameManager game = Add<GameManager>("Game manager");
        game.nightText = Add<Text>("Night");
        game.loadingScreenNightText = Add<Text>("Loading screen");
        TimeManager time = Add<TimeManager>("Time manager");
        // The clock test expects 01 : 05 after 65.5 s with this setting and the win scene by 360.5
        // s.
        time.timePerMinute = 1;
        time.gameManagerObj = game.gameObject;
        time.timeText = Add<Text>("Clock");
        // Created active with the tag, since a lookup by tag skips inactive objects.
        new GameObject("Tutorial").tag = "TutorialObject";
        TutorialManager tutorial = Add<TutorialManager>("Tutorial manager");
        tutorial.gameManagerObj = game.gameObject;
        tutorial.timeManagerObj = time.gameObject;
        Animatronics(Add<AnimatronicManager>("Animatronic manager"));

        CameraController cameras = Add<CameraController>("Camera controller");
        cameras.cameraMovement = Add<CameraMovement>("Office view");
        cameras.movement = cameras.cameraMovement.gameObject;
        cameras.mainCamera = Add<Camera>("Office camera").gameObject;
        cameras.cameras = Hidden("Cameras");
        cameras.noise = Hidden("Camera noise");
        cameras.camerasOverlay = Hidden("Cameras overlay");
        cameras.cameraUIOverlay = Hidden("Camera map");
        cameras.tabletObject = Add<Animator>("Tablet").gameObject;
        cameras.cameraOpenButton = new GameObject("Open cameras button");
        cameras.flashlightOnButton = Hidden("Flashlight button");
        // Three cameras, each with a view, a flashlight view and a button, indexed 0 to 2 by the
        // cam action.
        cameras.cameraObjects = Enumerable.Range(0, 3).Select(i => Hidden("Camera " + i + " view")).ToArray();
        cameras.cameraFlashlightObjects = Enumerable.Range(0, 3).Select(i => Hidden("Camera " + i + " flashlight")).ToArray();
        cameras.cameraButtons = Enumerable.Range(0, 3).Select(i => Add<Image>("Camera " + i + " button").gameObject).ToArray();
        cameras.selectedCamera = new Color(0, 1, 0, 1);
        cameras.defaultCamera = new Color(1, 1, 1, 1);
        cameras.audioSource = cameras.gameObject.AddComponent<AudioSource>();
        cameras.open = new AudioClip { name = "tablet open" };
        cameras.close = new AudioClip { name = "tablet close" };
        cameras.changeCamera = new AudioClip { name = "camera switch" };
        cameras.waitForSeconds = 0.5f;
        cameras.waitForSecondsSecond = 0.5f;

        // door 0 is the left door and door 1 the right; any other index throws, and Act prints it.
        DoorButton[] doors = { Door("Left"), Door("Right") };
        DoorManager meter = Add<DoorManager>("Power meter");
        meter.gameObject.AddComponent<Animator>();
        meter.powerText = Add<Text>("Power");
        meter.power = 100;
        meter.duration = 1;
        FlashlightManager flashlights = Add<FlashlightManager>("Flashlight manager");
        GameObject flashlight = Hidden("Flashlight");

        actions["cameras"] = a => cameras.OpenCameras();
        actions["cam"] = a => cameras.ChangeCamera(int.Parse(a[1]));
        actions["left"] = a => cameras.cameraMovement.Left(-1);
        actions["right"] = a => cameras.cameraMovement.Right(1);
        actions["stop"] = a => cameras.cameraMovement.Right(0);
        // A click is delivered by SendMessage of OnMouseDown to the button's components.
        actions["door"] = a => doors[int.Parse(a[1])].gameObject.SendMessage("OnMouseDown");
        actions["light"] = a =>
        {
            // Any word but on turns the light off; with no word the index throws.
            if (a[1] == "on") flashlights.TurnOnFlashlight(flashlight);
            else flashlights.TurnOffFlashlight(flashlight);
        };
    }

    static DoorButton Door(string side)
    {
        DoorButton door = Add<DoorButton>(side + " door button");
        // The renderer and openedMaterial share one instance, so the door starts showing opened,
        // and the door test compares materials by reference.
        door.gameObject.AddComponent<Renderer>().material = door.openedMaterial = new Material { name = "opened" };
        door.closedMaterial = new Material { name = "closed" };
        door.door = Add<Animator>(side + " door").gameObject;
        door.powerText = Add<Text>(side + " door power");
        door.power = 100;
        door.powerPerDuration = 1;
        door.duration = 0.5f;
        door.durationSecond = 1;
        return door;
    }

    static void Animatronics(AnimatronicManager manager)
    {
        // A single animatronic at AI level 1, placed on its first stage point with that point's
        // material.
        Animatronic foxy = new Animatronic { name = "Foxy", AILevel = 1 };
        foxy.objectInWorld = Add<Renderer>("Foxy").gameObject;
        foxy.points = Points("Stage ", 6);
        foxy.pointsSecond = Points("Hall ", 4);
        foxy.HomePos = Points("Home", 1)[0];
        // One material per point, named after it, so the printed view tells which point the
        // animatronic stands on.
        foxy.materials = foxy.points.Select(p => new Material { name = p.name }).ToArray();
        foxy.materialsSecond = foxy.pointsSecond.Select(p => new Material { name = p.name }).ToArray();
        foxy.objectInWorld.GetComponent<Renderer>().material = foxy.materials[0];
        foxy.objectInWorld.transform.position = foxy.points[0].transform.position;
        manager.Animatronics = new[] { foxy };
        manager.glitchTime = 0.5f;
        manager.noiseGlitchRawImage = Add<Animator>("Camera glitch").gameObject;
        manager.audioSource = manager.gameObject.AddComponent<AudioSource>();
        manager.audioSource.clip = new AudioClip { name = "glitch" };
    }

    /// <summary>
    /// Each route lies on its own row, z being the length of the name: Points("Hall ", 4) gives
    /// Hall 0 to Hall 3 at (0, 0, 5) to (3, 0, 5), while stage points sit at z 6 and Home0 at z 4.
    /// </summary>
    static GameObject[] Points(string name, int count)
    {
        return Enumerable.Range(0, count).Select(i =>
        {
            GameObject point = new GameObject(name + i);
            point.transform.position = new Vector3(i, 0, name.Length);
            return point;
        }).ToArray();
    }

    static void Win()
    {
        AfterWin win = Add<AfterWin>("After win");
        win.loadingScreen = Hidden("Loading screen");
        // The text sits on the hidden loading screen, so it is not printed until that screen is
        // shown.
        win.loadingScreenText = win.loadingScreen.AddComponent<Text>();
    }

    static void CustomNight()
    {
        CustomNightSettings settings = Add<CustomNightSettings>("Custom night settings");
        settings.aitext = Add<Text>("AI level");
        CustomNightObject entry = Add<CustomNightObject>("Foxy entry");
        entry.name = "Foxy";
        entry.AILevel = 1;
        settings.aitext.text = "1";
        // The panel comes first, so that its Start hides the night level before the night level starts.
        CustomNightProceed panel = Add<CustomNightProceed>("Custom night panel");
        AnimatronicManager nightLevel = Add<AnimatronicManager>("Night level");
        Animatronics(nightLevel);
        panel.AnimatronicManager = panel.NightLevel = nightLevel.gameObject;
        panel.CustomNightItem = entry.gameObject;
        actions["ai+"] = a => settings.ChangeAI(entry.gameObject);
        actions["ai-"] = a => settings.ChangeAINegative(entry.gameObject);
        actions["proceed"] = a => panel.Proceed();
    }

    static void JoystickScene()
    {
        VariableJoystick joystick = MakeJoystick<VariableJoystick>("Variable joystick");
        JoystickPlayerExample player = Add<JoystickPlayerExample>("Player");
        player.speed = 10;
        player.variableJoystick = joystick;
        player.rb = player.gameObject.AddComponent<Rigidbody>();
        // Pointer actions take screen x and y, as in "down 250 200", against a joystick rect
        // centred at (200, 200).
        actions["down"] = a => joystick.OnPointerDown(Pointer(a));
        actions["drag"] = a => joystick.OnDrag(Pointer(a));
        actions["up"] = a => joystick.OnPointerUp(Pointer(a));
    }

    // A joystick whose own rect is centred at (200, 200) on the screen, with a ring of radius 50 at its centre.
    public static T MakeJoystick<T>(string name) where T : Joystick, new()
    {
        RectTransform rect = Add<RectTransform>(name);
        rect.anchoredPosition = new Vector2(200, 200);
        rect.sizeDelta = new Vector2(400, 400);
        T joystick = rect.gameObject.AddComponent<T>();
        joystick.background = Add<RectTransform>(name + " ring");
        // The tests expect a press 25 px from the centre of this ring to give 0.5.
        joystick.background.sizeDelta = new Vector2(100, 100);
        joystick.handle = Add<RectTransform>(name + " knob");
        return joystick;
    }

    static PointerEventData Pointer(string[] words)
    {
        // With fewer than two coordinates the position is (0, 0).
        return new PointerEventData { position = words.Length > 2 ? new Vector2(Number(words[1]), Number(words[2])) : Vector2.zero };
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);
    static Resolution Mode(int width, int height) => new Resolution { width = width, height = height };
    /// <summary>
    /// Each component gets its own new object, named for it, so Show lists them apart.
    /// </summary>
    static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    /// <summary>
    /// Built active, then switched off: it stays out of Show and of the frame loop's Start and
    /// Update until a script activates it.
    /// </summary>
    static GameObject Hidden(string name)
    {
        GameObject hidden = new GameObject(name);
        hidden.SetActive(false);
        return hidden;
    }
}
