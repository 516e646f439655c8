// A short test for each thing the game does, on the scenes that example/ builds, then the rules they rest on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test opens the scenes that example/ builds and drives the stub engine's static frame loop
/// directly; tests run one at a time because they all share that state.
/// </summary>
public class JobTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so each test saves into a fresh, empty temporary
    /// folder.
    /// </summary>
    public JobTests()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
    }

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// Saves through a MainMenu made with new and never added to an object, so it is not part of
    /// any scene.
    /// </summary>
    static void Save(int night) => new MainMenu().SaveGame(night);
    /// <summary>
    /// The first four bytes of save.data, read as an Int32, give the saved night.
    /// </summary>
    static int Saved() => BitConverter.ToInt32(File.ReadAllBytes(Application.persistentDataPath + "/save.data"));
    static PointerEventData Pointer(float x, float y) => new PointerEventData { position = new Vector2(x, y) };

    /// <summary>
    /// Runs one frame at a time until done is true, checking before each frame; it fails once the
    /// frames run reach seconds, so with 10 at most 500 frames run.
    /// </summary>
    static void RunUntil(Func<bool> done, float seconds)
    {
        for (float waited = 0; !done(); waited += Time.deltaTime)
        {
            Assert.True(waited < seconds, "timed out");
            Engine.Run(Time.deltaTime);
        }
    }

    [Fact]
    public void MenuListsDistinctResolutionsAndAppliesTheChosenSettings()
    {
        Scenes.Open("Menu");
        MainMenu menu = Find<MainMenu>();
        Assert.Equal(new[] { "800 x 600", "1280 x 720", "1920 x 1080" }, menu.resolutionDropdown.options);
        Assert.Equal((1920, 1080, true), (Screen.width, Screen.height, Screen.fullScreen));
        menu.SetQuality(3);
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        menu.resolutionDropdown.value = 1;
        menu.SetResolution(1);
        Assert.Equal((1280, 720), (Screen.width, Screen.height));
    }

    [Fact]
    public void NewGameShowsTheHistoryThenSavesNightOneAndLoadsIt()
    {
        Scenes.Open("Menu");
        MainMenu menu = Find<MainMenu>();
        menu.Play(true);
        Assert.True(menu.History.activeSelf);
        // The history lasts between 4.9 and 5.1 s: still the menu after 4.9 s, and night 1 loaded
        // and saved 0.2 s later.
        Engine.Run(4.9f);
        Assert.Equal("Menu", Scene);
        Engine.Run(0.2f);
        Assert.Equal(1, Saved());
        Assert.True(menu.loadingScreen.activeSelf);
        Assert.Equal("1", Scene);
        Assert.Equal("Night 1", Find<GameManager>().nightText.text);
    }

    [Fact]
    public void ContinueLoadsTheSavedNightOrNightOne()
    {
        // Open resets the objects but not the save folder, so the second call finds night 3.
        string Continue()
        {
            Scenes.Open("Menu");
            Find<MainMenu>().Play(false);
            Engine.Run(0.1f);
            return Find<GameManager>().nightText.text;
        }
        Assert.Equal("Night 1", Continue());
        Save(3);
        Assert.Equal("Night 3", Continue());
    }

    [Fact]
    public void ResetDeletesTheSaveAndLogsAnErrorWithoutOne()
    {
        Scenes.Open("Menu");
        Save(2);
        Find<MainMenu>().ResetData();
        Assert.False(File.Exists(Application.persistentDataPath + "/save.data"));
        StringWriter errors = new StringWriter();
        // Debug.LogError in the stub writes to Console.Error, so redirecting it catches the
        // message.
        Console.SetError(errors);
        Find<MainMenu>().ResetData();
        Assert.Contains("No save data", errors.ToString());
    }

    [Fact]
    public void CustomNightButtonOpensTheCustomNight()
    {
        Scenes.Open("Menu");
        Find<MainMenu>().CustomNightProceed();
        Engine.Run(Time.deltaTime);
        Assert.Equal("CustomNight", Scene);
    }

    [Fact]
    public void AiButtonsShowTheLevelTheySet()
    {
        Scenes.Open("CustomNight");
        CustomNightSettings settings = Find<CustomNightSettings>();
        GameObject entry = Find<CustomNightProceed>().CustomNightItem;
        settings.ChangeAI(entry);
        Assert.Equal("2", settings.aitext.text);
        settings.ChangeAINegative(entry);
        Assert.Equal("1", settings.aitext.text);
        Assert.Equal(1, entry.GetComponent<CustomNightObject>().AILevel);
    }

    [Fact]
    public void ProceedStartsTheHiddenNightLevelAtTheChosenLevel()
    {
        Scenes.Open("CustomNight");
        CustomNightProceed panel = Find<CustomNightProceed>();
        Assert.False(panel.NightLevel.activeSelf);
        panel.CustomNightItem.GetComponent<CustomNightObject>().AILevel = 3;
        panel.Proceed();
        Engine.Run(Time.deltaTime);
        Assert.False(panel.gameObject.activeSelf);
        Assert.True(panel.NightLevel.activeSelf);
        Animatronic foxy = Find<AnimatronicManager>().Animatronics[0];
        Assert.Equal(3, foxy.AILevel);
        // At level 3 the wait falls in 10 to 19 s; the second run, lowered once from level 1,
        // expects the 30 to 59 s range that level 1 gives.
        Assert.InRange(foxy.waitTime, 10, 19);
        Scenes.Open("CustomNight");
        panel = Find<CustomNightProceed>();
        Find<CustomNightSettings>().ChangeAINegative(panel.CustomNightItem);
        panel.Proceed();
        Engine.Run(Time.deltaTime);
        Assert.InRange(Find<AnimatronicManager>().Animatronics[0].waitTime, 30, 59);
    }

    [Fact]
    public void NightShowsTheSavedNight()
    {
        Save(4);
        Scenes.Open("1");
        Assert.Equal("Night 4", Find<GameManager>().nightText.text);
        Assert.Equal("12:00\nNight 4", Find<GameManager>().loadingScreenNightText.text);
    }

    [Fact]
    public void ClockRunsToSixThenSavesTheNightAndLoadsTheWin()
    {
        Scenes.Open("1");
        // 65.5 s shows 01 : 05; 295 s more, 360.5 s in all, reach the win scene with night 1
        // saved.
        Engine.Run(65.5f);
        Assert.Equal("01 : 05", Find<TimeManager>().timeText.text);
        Engine.Run(295);
        Assert.Equal("WinScene", Scene);
        Assert.Equal(1, Saved());
    }

    [Fact]
    public void WinShowsTheNextNightThenSavesAndLoadsIt()
    {
        Save(2);
        Scenes.Open("WinScene");
        AfterWin win = Find<AfterWin>();
        // The loading screen is still hidden at 14.9 s and shows night 3 by 15.1 s; 3 s later
        // night 3 is saved and the night scene loaded.
        Engine.Run(14.9f);
        Assert.False(win.loadingScreen.activeSelf);
        Engine.Run(0.2f);
        Assert.Equal("12:00\nNight 3", win.loadingScreenText.text);
        Engine.Run(3);
        Assert.Equal(3, Saved());
        Assert.Equal("1", Scene);
    }

    /// <summary>
    /// Returns the first seed below 100 whose first Next(0, 100) meets the test; the stub's
    /// Random.Range calls Next on the System.Random that InitState seeds, so a first Range(0, 100)
    /// after it returns that value. First throws if no seed fits.
    /// </summary>
    static int Seed(Func<int, bool> chance) => Enumerable.Range(0, 100).First(seed => chance(new System.Random(seed).Next(0, 100)));

    /// <summary>
    /// Positions compare as Vector3 values, exactly, and the material by reference.
    /// </summary>
    static void At(Animatronic foxy, GameObject point, Material material)
    {
        Assert.Equal(point.transform.position, foxy.objectInWorld.transform.position);
        Assert.Same(material, foxy.objectInWorld.GetComponent<Renderer>().material);
    }

    [Fact]
    public void AnimatronicWaitsThenWalksRouteOneAndGoesBack()
    {
        UnityEngine.Random.InitState(Seed(chance => chance >= 40));
        Scenes.Open("1");
        AnimatronicManager manager = Find<AnimatronicManager>();
        Animatronic foxy = manager.Animatronics[0];
        Assert.InRange(foxy.waitTime, 30, 59);
        // Right after its wait it is still at point 0.
        Engine.Run(foxy.waitTime);
        Assert.Equal(0, manager.currentpos);
        // With the first roll 40 or more it takes the stage route: points 1 to 5, at most 10 s
        // apart, then back to 0, with the glitch animation playing and six sounds recorded.
        for (int step = 1; step <= 5; step++)
        {
            RunUntil(() => manager.currentpos == step, 10);
            At(foxy, foxy.points[step], foxy.materials[step]);
        }
        RunUntil(() => manager.currentpos == 0, 10);
        At(foxy, foxy.points[0], foxy.materials[0]);
        Assert.Equal("noiseGlitch", manager.noiseGlitchRawImageAnimator.state);
        Assert.Equal(6, manager.audioSource.played.Count);
    }

    [Fact]
    public void AnimatronicTakesRouteTwoAndGoesHome()
    {
        UnityEngine.Random.InitState(Seed(chance => chance < 40));
        Scenes.Open("1");
        AnimatronicManager manager = Find<AnimatronicManager>();
        Animatronic foxy = manager.Animatronics[0];
        // With a first roll under 40 it takes the hall route to point 3, the first step given up
        // to 70 s, more than the longest 59 s wait, then goes home showing its first stage
        // material; seven sounds are recorded.
        for (int step = 1; step <= 3; step++)
        {
            RunUntil(() => manager.currentpos == step, 70);
            At(foxy, foxy.pointsSecond[step], foxy.materialsSecond[step]);
        }
        RunUntil(() => manager.currentpos == 0, 10);
        At(foxy, foxy.HomePos, foxy.materials[0]);
        Assert.Equal(7, manager.audioSource.played.Count);
    }

    [Fact]
    public void TabletOpensTheCamerasAndClosesBackToTheOffice()
    {
        Scenes.Open("1");
        CameraController tablet = Find<CameraController>();
        GameObject[] views = { tablet.noise, tablet.camerasOverlay, tablet.cameraUIOverlay, tablet.cameras };
        tablet.OpenCameras();
        Assert.Equal("tabletOpen", tablet.animator.state);
        Assert.Contains(tablet.open, tablet.audioSource.played);
        // Right after opening only the tablet animation and sound have happened; 0.6 s later, past
        // the scene's 0.5 s waits, all four views are shown.
        Assert.False(tablet.cameras.activeSelf);
        Engine.Run(0.6f);
        Assert.All(views, view => Assert.True(view.activeSelf));
        Assert.False(tablet.mainCamera.activeSelf || tablet.movement.activeSelf);
        tablet.OpenCameras();
        Assert.Equal("tabletClose", tablet.animator.state);
        Assert.Contains(tablet.close, tablet.audioSource.played);
        Assert.All(views, view => Assert.False(view.activeSelf));
        Assert.True(tablet.mainCamera.activeSelf && tablet.movement.activeSelf);
    }

    [Fact]
    public void SwitchingCamerasShowsOnlyTheChosenOne()
    {
        Scenes.Open("1");
        CameraController tablet = Find<CameraController>();
        tablet.cameraFlashlightObjects[1].SetActive(true);
        tablet.ChangeCamera(2);
        tablet.ChangeCamera(1);
        // Only button 1 has the selected colour after switching to 2 and then 1.
        Assert.Equal(new[] { tablet.defaultCamera, tablet.selectedCamera, tablet.defaultCamera }, tablet.cameraButtons.Select(b => b.GetComponent<Image>().color));
        Assert.Equal(new[] { false, true, false }, tablet.cameraObjects.Select(c => c.activeSelf));
        Assert.DoesNotContain(tablet.cameraFlashlightObjects, f => f.activeSelf);
        Assert.Contains(tablet.changeCamera, tablet.audioSource.played);
    }

    [Fact]
    public void OfficeShowsTheFlashlightButtonWhenTurnedPast45Degrees()
    {
        Scenes.Open("1");
        CameraController office = Find<CameraController>();
        // Each tuple is the turn passed to Left, how long it runs, and whether the flashlight
        // button should show; the open-cameras button must always show the opposite.
        foreach ((int turn, float seconds, bool flashlight) in new[] { (0, 0.1f, false), (-1, 0.5f, true), (1, 1, true), (-1, 0.5f, false) })
        {
            office.cameraMovement.Left(turn);
            Engine.Run(seconds);
            Assert.Equal(flashlight, office.flashlightOnButton.activeSelf);
            Assert.Equal(!flashlight, office.cameraOpenButton.activeSelf);
        }
    }

    [Fact]
    public void LookingAroundTurnsTheViewUpTo190Degrees()
    {
        Scenes.Open("1");
        CameraMovement view = Find<CameraMovement>();
        view.Right(1);
        Engine.Run(1);
        // Right(1) turns 100 degrees a second: -100 after 1 s, while the transform's y angle reads
        // 100. After another second it stops at the -190 limit, and 4 s of Left(-1) would pass
        // +210 but stops at 190.
        Assert.Equal(-100, view.yRotation, 0.01f);
        Assert.Equal(100, view.transform.rotation.eulerAngles.y, 0.01f);
        Engine.Run(1);
        Assert.Equal(-190, view.yRotation);
        view.Left(-1);
        Engine.Run(4);
        Assert.Equal(190, view.yRotation);
    }

    [Fact]
    public void FlashlightTurnsOnAndOff()
    {
        Scenes.Open("1");
        GameObject flashlight = new GameObject("Flashlight");
        Find<FlashlightManager>().TurnOffFlashlight(flashlight);
        Assert.False(flashlight.activeSelf);
        Find<FlashlightManager>().TurnOnFlashlight(flashlight);
        Assert.True(flashlight.activeSelf);
    }

    [Fact]
    public void DoorClosesAndOpensDrainingAndRecoveringPower()
    {
        Scenes.Open("1");
        DoorButton door = Find<DoorButton>();
        door.gameObject.SendMessage("OnMouseDown");
        Assert.False(door.isOpened);
        // A click shuts an open door, shows the closed material and plays closeDoor.
        Assert.Same(door.closedMaterial, door.GetComponent<Renderer>().material);
        Assert.Equal("closeDoor", door.animator.state);
        // With the scene's power 100, powerPerDuration 1 and duration 0.5, the door shows 96%
        // after 2.25 s shut and is back up to 98% 2.5 s after opening.
        Engine.Run(2.25f);
        Assert.Equal("96%", door.powerText.text);
        door.gameObject.SendMessage("OnMouseDown");
        Assert.True(door.isOpened);
        Assert.Same(door.openedMaterial, door.GetComponent<Renderer>().material);
        Assert.Equal("openDoor", door.animator.state);
        Engine.Run(2.5f);
        Assert.Equal("98%", door.powerText.text);
    }

    [Fact]
    public void DoorOpensWhenPowerRunsOutAndRecoversAfterTheCoolDown()
    {
        Scenes.Open("1");
        DoorButton door = Find<DoorButton>();
        // With only 2 power the door is forced open within 1.25 s and a click cannot shut it; it
        // reads 0% 10 s later and 1% after one more second.
        door.power = 2;
        door.gameObject.SendMessage("OnMouseDown");
        Engine.Run(1.25f);
        Assert.True(door.isOpened);
        Assert.Equal("openDoor", door.animator.state);
        door.gameObject.SendMessage("OnMouseDown");
        Assert.True(door.isOpened);
        Engine.Run(10);
        Assert.Equal("0%", door.powerText.text);
        Engine.Run(1);
        Assert.Equal("1%", door.powerText.text);
    }

    [Fact]
    public void PowerMeterFallsWhileTheDoorIsShut()
    {
        Scenes.Open("1");
        DoorManager meter = Find<DoorManager>();
        // The meter, with duration 1, first drops between 0.9 and 1.1 s.
        Engine.Run(0.9f);
        Assert.Equal("100%", meter.powerText.text);
        Engine.Run(0.2f);
        Assert.Equal("99%", meter.powerText.text);
    }

    [Fact]
    public void TutorialHidesFromTwoAmOrFromNightTwo()
    {
        Scenes.Open("1");
        TutorialManager tutorial = Find<TutorialManager>();
        // With the clock at 01 : 05 after 65.5 s, two o'clock falls between 119 and 121 s.
        Engine.Run(119);
        Assert.True(tutorial.tutorialObjects.activeSelf);
        Engine.Run(2);
        Assert.False(tutorial.tutorialObjects.activeSelf);
        Save(2);
        Scenes.Open("1");
        // From night 2 the tutorial is already hidden when the scene opens.
        Assert.False(Find<TutorialManager>().tutorialObjects.activeSelf);
    }

    [Fact]
    public void KeptObjectOutlivesTheMenu()
    {
        Scenes.Open("Menu");
        DontDestroyOnLoad music = Find<DontDestroyOnLoad>();
        Find<MainMenu>().Play(false);
        Engine.Run(0.1f);
        // The menu is gone after the night loads, while the music object is the same instance.
        Assert.Null(Find<MainMenu>());
        Assert.Same(music, Find<DontDestroyOnLoad>());
    }

    [Fact]
    public void JoysticksTurnPointerMovesIntoInput()
    {
        Scenes.Open("Joystick");
        // Three more joysticks built like the scene's, each rect centred at (200, 200) with a ring
        // of radius 50; one frame lets their Start run, after which the floating and dynamic rings
        // are hidden.
        FixedJoystick fixedStick = Scenes.MakeJoystick<FixedJoystick>("Fixed");
        FloatingJoystick floating = Scenes.MakeJoystick<FloatingJoystick>("Floating");
        DynamicJoystick dynamic = Scenes.MakeJoystick<DynamicJoystick>("Dynamic");
        Engine.Run(Time.deltaTime);
        Assert.False(floating.background.gameObject.activeSelf || dynamic.background.gameObject.activeSelf);

        // Fixed: a press 25 px right of the centre gives 25 / 50 = 0.5, a drag 100 px up is held
        // to 1, and release returns to zero.
        fixedStick.OnPointerDown(Pointer(225, 200));
        Assert.Equal((0.5f, 0f), (fixedStick.Horizontal, fixedStick.Vertical));
        fixedStick.OnDrag(Pointer(200, 300));
        Assert.Equal((0f, 1f), (fixedStick.Horizontal, fixedStick.Vertical));
        fixedStick.OnPointerUp(Pointer(200, 300));
        Assert.Equal((0f, 0f), (fixedStick.Horizontal, fixedStick.Vertical));

        // Floating: the ring jumps to the press, (300, 250) less the centre (200, 200) = (100,
        // 50); a drag 25 px below it gives -0.5, and release hides the ring.
        floating.OnPointerDown(Pointer(300, 250));
        Assert.True(floating.background.gameObject.activeSelf);
        Assert.Equal(new Vector2(100, 50), floating.background.anchoredPosition);
        floating.OnDrag(Pointer(300, 225));
        Assert.Equal(-0.5f, floating.Vertical);
        floating.OnPointerUp(Pointer(300, 225));
        Assert.False(floating.background.gameObject.activeSelf);

        // Dynamic: a drag 200 px right pulls the ring along to 200 - 50 = 150 px from the centre,
        // and the input stays at 1.
        dynamic.OnPointerDown(Pointer(200, 200));
        dynamic.OnDrag(Pointer(400, 200));
        Assert.Equal(new Vector2(150, 0), dynamic.background.anchoredPosition);
        Assert.Equal(1, dynamic.Horizontal);
    }

    [Fact]
    public void PlayerIsPushedTheJoysticksWay()
    {
        Scenes.Open("Joystick");
        JoystickPlayerExample player = Find<JoystickPlayerExample>();
        // A press 50 px right is full right input; after 1 s, 50 frames, the body moves at the
        // player's speed of 10 along x and not at all along z.
        player.variableJoystick.OnPointerDown(Pointer(250, 200));
        Engine.Run(1);
        Assert.Equal(10, player.rb.velocity.x, 0.01f);
        Assert.Equal(0, player.rb.velocity.z);
    }

    [Fact]
    public void ClonesCopyTheSettings()
    {
        // A clone is a new object with the same values, and it shares the points array rather than
        // copying it.
        Animatronic foxy = new Animatronic { name = "Foxy", AILevel = 3, chance = 50, points = new GameObject[6] };
        Animatronic copy = foxy.CloneObject();
        Assert.NotSame(foxy, copy);
        Assert.Equal(("Foxy", 3, 50), (copy.name, copy.AILevel, copy.chance));
        Assert.Same(foxy.points, copy.points);
        CustomNightObject entry = new CustomNightObject { name = "Foxy", AILevel = 4 }.CloneObject();
        Assert.Equal(("Foxy", 4), (entry.name, entry.AILevel));
    }
}
