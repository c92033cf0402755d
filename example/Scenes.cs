/*
 * Builds each scene as a scene load would: objects come from Make, the game's scripts are added
 * with AddComponent, and their inspector fields are filled in by hand or through Set. Each
 * button's click is recorded in clicks rather than in an onClick list. The host runs the builders
 * inside Build, so no Awake or OnEnable fires until every field is wired. Tap later finds a button
 * by name and runs its recorded click through the host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

/// <summary>
/// The build's scenes, made from the game's own scripts with their fields wired as the inspector
/// would, and blank objects where art would be: 0 and 1 the main menu, 2 the gameplay.
/// </summary>
public static class Scenes
{
    /// <summary>What each button runs when tapped, as the scene wires its click.</summary>
    public static readonly Dictionary<GameObject, Action> clicks = new Dictionary<GameObject, Action>();

    /// <summary>
    /// Build indexes 0 and 1 both build the main menu, so loading either index gives the same
    /// scene; 2 is gameplay.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene(0, MainMenu);
        Host.RegisterScene(1, MainMenu);
        Host.RegisterScene(2, Gameplay);
    }

    /// <summary>Taps the active button of that name; null when there is none, else whether it took
    /// the tap.</summary>
    public static bool? Tap(string name)
    {
        var button = GameObject.Find(name);
        // An object that exists but has no recorded click, such as RemoveAds, counts as no button
        // at all and gives null, not false.
        if (button == null || !clicks.TryGetValue(button, out var click)) return null;
        return Host.Tap(button, click);
    }

    public static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged", params Type[] components)
    {
        var go = new GameObject(name, components) { tag = tag };
        go.transform.parent = parent ? parent.transform : null;
        go.SetActive(active);
        return go;
    }

    /// <summary>Sets a field the inspector would, private [SerializeField] ones too.</summary>
    public static T Set<T>(T target, string field, object value)
    {
        // GetField sees public and non-public fields of the runtime type and public inherited
        // ones, but not private fields declared in a base class. For a name it cannot find,
        // GetField returns null and SetValue throws a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        return target;
    }

    static GameObject Button(string name, GameObject parent, Action click, bool active = true)
    {
        // Each button carries an Image and a Button, so Host.Tap can read its interactable flag;
        // with a null click the button is made but left out of clicks.
        var button = Make(name, parent, active, "Untagged", typeof(Image), typeof(Button));
        if (click != null) clicks[button] = click;
        return button;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    static void MainMenu()
    {
        // Clearing first drops the clicks of the previous scene's buttons, whose objects the load
        // has just destroyed.
        clicks.Clear();
        var sounds = Make("SoundManager");
        var soundManager = sounds.AddComponent<SoundManager>();
        soundManager.musicSource = sounds.AddComponent<AudioSource>();
        soundManager.soundSource = sounds.AddComponent<AudioSource>();
        soundManager.levelEndSound = sounds.AddComponent<AudioSource>();
        soundManager.btnClick = Clip("Click");
        Make("Ads_Analytics", null, true, "Untagged", typeof(Ads_Analytics));
        Make("ConsoliAds", null, true, "Untagged", typeof(ConsoliAds));
        Make("MenuCamera", null, true, "MainCamera", typeof(Camera), typeof(AudioListener));

        var canvas = Make("Canvas", null, true, "Untagged", typeof(Canvas));
        var mainPanel = Make("MainPanel", canvas);
        // These panels start inactive, so the scripts added to them below get no Awake or OnEnable
        // from the build; the host wakes each one the first time its panel is switched on.
        var settingsPanel = Make("SettingsPanel", canvas, false);
        var exitPanel = Make("ExitPanel", canvas, false);
        var selectionPanel = Make("LevelSelectionPanel", canvas, false);
        var loading = Make("Loading", canvas, false);

        var menu = mainPanel.AddComponent<MainMenuController>();
        menu.mainPanel = mainPanel;
        menu.settingsPanel = settingsPanel;
        menu.exitPanel = exitPanel;
        menu.levelSelectionPanel = selectionPanel;
        menu.bgMusic = Clip("MenuMusic");
        menu.removeAdsBtn = Button("RemoveAds", mainPanel, null);
        Button("Play", mainPanel, menu.OnBtnPlay);
        Button("Settings", mainPanel, menu.OnBtnSettings);
        Button("Exit", mainPanel, menu.OnBtnExit);
        Button("MoreApps", mainPanel, menu.OnBtnMoreApps);
        Button("RateUs", mainPanel, menu.OnBtnRateUs);
        Button("Privacy", mainPanel, menu.OnBtnPrivacyPolicy);
        Button("Agree", mainPanel, menu.OnBtnAgree);
        Button("Yes", exitPanel, menu.OnBtnYes);
        Button("No", exitPanel, menu.OnBtnNo);

        var settings = settingsPanel.AddComponent<ControlSettings>();
        settings.mainPanel = mainPanel;
        settings.activeSprite = new Sprite();
        settings.unActiveSprite = new Sprite();
        // Enumerable.Range passes each index as the lambda's own parameter, so the three buttons
        // select controls 0, 1 and 2. The array holds each button's Image, and each button has an
        // inactive Selected child.
        settings.controls = Enumerable.Range(0, 3).Select(i =>
        {
            var control = Button("Control" + i, settingsPanel, () => settings.SelectControl(i));
            Make("Selected", control, false);
            return control.GetComponent<Image>();
        }).ToArray();
        Button("Back", settingsPanel, settings.OnBtnBack);

        var selection = selectionPanel.AddComponent<LevelSelection>();
        var rewarded = selectionPanel.AddComponent<RewardedVideo>();
        var levels = Make("Levels", selectionPanel);
        selection.levels = levels.transform;
        selection.loading = loading;
        selection.mainMenuPanel = mainPanel;
        selection.bgMusic = Clip("MenuMusic");
        selection.highlight = Make("Highlight", selectionPanel, true, "Untagged", typeof(Image)).GetComponent<Image>();
        var videos = new List<GameObject>();
        for (int i = 1; i <= 10; i++)
        {
            // This gives each pass its own copy. The for-loop variable i is one variable shared by
            // all passes, so capturing it would make every click select level 11.
            int level = i;
            var button = Button("Level" + level, levels, () => selection.SelectLevel(level));
            // Every level button starts locked, so Tap reports it locked until a script makes it
            // interactable.
            button.GetComponent<Button>().interactable = false;
            var lockOverlay = Make("Lock", button);
            // Level 1 gets no video, so the array holds levels 2 to 10 and level n's video sits at
            // index n - 2; for level 5 that is index 3.
            if (level == 1) continue;
            GameObject video = null;
            // video is declared as null first so the lambda can name it. The lambda captures the
            // variable, which holds the new button by the time any tap runs. Each video starts
            // inactive inside its Lock overlay.
            video = Button("Video" + level, lockOverlay, () => rewarded.ShowVideo(video), false);
            videos.Add(video);
        }
        // The level buttons after the first, so the one after the last open level is at LevelOpened - 1.
        rewarded.videoBtns = videos.ToArray();
        Button("Select", selectionPanel, selection.OnBtnSelect);
        Button("Back", selectionPanel, selection.OnBtnBack);

        var loader = loading.AddComponent<Loading>();
        loader.loadFillImage = Make("LoadFill", loading, true, "Untagged", typeof(Image)).GetComponent<Image>();
        loader.loadFillImage.fillAmount = 0;
        loader.loadingCircle = Make("LoadingCircle", loading).transform;
    }

    static void Gameplay()
    {
        clicks.Clear();
        Make("EventManager", null, true, "Untagged", typeof(EventManager));
        Make("MainCamera", null, true, "MainCamera", typeof(Camera), typeof(AudioListener));
        // Touch and part need an enabled collider on both sides, so the player and each wheel get
        // a BoxCollider; the wheels are tagged Wheel, as the parking markers below are.
        var player = Make("Player", null, true, "Player", typeof(RCC_CarControllerV3), typeof(Rigidbody), typeof(BoxCollider));
        Make("FrontWheel", player, true, "Wheel", typeof(BoxCollider));
        Make("RearWheel", player, true, "Wheel", typeof(BoxCollider));

        var canvas = Make("Canvas", null, true, "Untagged", typeof(Canvas));
        var controls = new[] { "DriveControls", "CameraControls", "ExtraControls" }.Select(n => Make(n, canvas)).ToArray();
        var fade = Make("Fade", canvas, true, "Untagged", typeof(Image));
        var uiObject = Make("GamePlayUI", canvas, true, "Untagged", typeof(AudioSource));
        var ui = uiObject.AddComponent<GamePlayUIManager>();
        ui.controls = controls;
        ui.objective = Enumerable.Range(1, 10).Select(i => "Level " + i + ": drive into the parking zone and stay until the bar fills.").ToArray();
        ui.objectiveDialogue = Make("ObjectiveDialog", canvas, false);
        ui.objectiveText = Make("Objective", ui.objectiveDialogue, true, "Untagged", typeof(Text)).GetComponent<Text>();
        ui.levelCompleteDialogue = Make("LevelCompleteDialog", canvas, false);
        ui.levelFailDialogue = Make("LevelFailDialog", canvas, false);
        ui.pauseDailogue = Make("PauseDialog", canvas, false);
        ui.pauseOnApplicationResume = Make("PauseOnResumeDialog", canvas, false);
        ui.loadingPanel = Make("LoadingPanel", canvas, false);
        ui.timeText = Make("Timer", canvas, true, "Untagged", typeof(Text)).GetComponent<Text>();
        // The fill sits inside a ParkingBar made inactive, so the bar stays hidden until a script
        // shows it, and the fill starts at 0.
        ui.parkingProgressBar = Make("ParkingFill", Make("ParkingBar", canvas, false), true, "Untagged", typeof(Image)).GetComponent<Image>();
        ui.parkingProgressBar.fillAmount = 0;
        // Restart, MainMenu and Resume repeat across dialogs, as Back does across the menu panels,
        // and Tap looks a button up by name alone.
        Button("OK", ui.objectiveDialogue, ui.OnBtnOk);
        Button("Pause", controls[0], ui.OnBtnPause);
        Button("NextLevel", ui.levelCompleteDialogue, ui.OnBtnNextLevel);
        Button("Restart", ui.levelCompleteDialogue, ui.OnBtnRestart);
        Button("MainMenu", ui.levelCompleteDialogue, ui.OnBtnMainMenu);
        Button("Restart", ui.levelFailDialogue, ui.OnBtnRestart);
        Button("Continue", ui.levelFailDialogue, ui.OnBtnContinue);
        Button("MainMenu", ui.levelFailDialogue, ui.OnBtnMainMenu);
        Button("Resume", ui.pauseDailogue, ui.OnBtnResume);
        Button("Restart", ui.pauseDailogue, ui.OnBtnRestart);
        Button("MainMenu", ui.pauseDailogue, ui.OnBtnMainMenu);
        Button("Resume", ui.pauseOnApplicationResume, ui.OnBtnResume);

        var manager = Make("GamePlayManager").AddComponent<GamePlayManager>();
        manager.gpuic = ui;
        manager.controls = controls;
        manager.fadingImage = new[] { fade };
        // Time per level in seconds is 60 + 30 i, so level 1 has 90 s and level 10 has 360 s.
        manager.levelTime = Enumerable.Range(1, 10).Select(i => 60f + 30 * i).ToArray();
        manager.levelCompleteSound = Clip("LevelComplete");
        manager.levelFailSound = Clip("LevelFail");
        manager.bgMusic = Clip("GameplayMusic");
        manager.gameStartCutscene = Make("IntroCutscene", null, false, "Untagged", typeof(PlayableDirector));
        manager.gameStartCutscene.GetComponent<PlayableDirector>().duration = 5;
        var levels = Make("Levels");
        manager.levels = levels.transform;
        for (int i = 1; i <= 10; i++)
        {
            // Every level ends in a parking zone; the markers are apart from the ParkingManager,
            // since a parked zone is destroyed.
            var level = Make("Level" + i, levels, false);
            // Set fills _finalparking and _camera as the inspector would; the parking camera
            // starts inactive under the manager.
            var parking = Make("Parking", level).AddComponent<ParkingManager>();
            Set(parking, "_finalparking", true);
            Set(parking, "_camera", Make("ParkingCamera", parking.gameObject, false, "Untagged", typeof(Camera)));
            var zone = Make("Zone", level);
            Make("ParkA", zone, true, "Wheel", typeof(BoxCollider), typeof(ParkingCollider));
            Make("ParkB", zone, true, "Wheel", typeof(BoxCollider), typeof(ParkingCollider));
        }
    }
}
