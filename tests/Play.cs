/*
 * Base class for every test class. It resets the engine, counts level outcomes and offers helpers
 * that load scenes, build objects, tap and capture console output. The static constructor hooks
 * the counters to the event manager once. The instance constructor, which xUnit runs before each
 * test, resets the host, the game flags and the counters. Level and Machines both start from Menu,
 * so the menu's kept managers are present in every scene a test builds.
 */
using System;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts clean and counts the level-complete and level-failed events.</summary>
public abstract class Play
{
    /// <summary>
    /// These are bumped by the static handlers and zeroed for each test; they are static because
    /// the handlers are.
    /// </summary>
    protected static int completed, failed;

    static Play()
    {
        // The handlers are subscribed once. Subscribing per instance would add another handler for
        // each test and count each event several times.
        EventManager.OnLevelComplete += () => completed++;
        EventManager.OnLevelFailed += () => failed++;
    }

    protected Play()
    {
        Host.Reset();
        // The game's global flags outlive a test, so they are cleared here after the host reset.
        GameConstants.Paused = GameConstants.LevelComplete = GameConstants.LevelFailed = StoneCollector.done = false;
        completed = failed = 0;
    }

    /// <summary>Runs the seconds; the level completes at their end and not before.</summary>
    protected void CompletesAfter(float seconds)
    {
        // The run stops 0.1 s short and then goes 0.2 s more. For 5 s, nothing completes by 4.9 s
        // and exactly one completion is counted by 5.1 s.
        Host.Run(seconds - 0.1f);
        Assert.Equal(0, completed);
        Host.Run(0.2f);
        Assert.Equal(1, completed);
    }

    protected static void Menu()
    {
        Scenes.Register();
        // Scene 1 is the menu; the frame lets its objects start.
        Host.LoadScene(1);
        Host.Frame();
    }

    protected static void Level(int level, int opened = 1)
    {
        Menu();
        // The prefs are set after the menu and before scene 2 loads, so scene 2 starts on that
        // level with that many levels opened.
        PlayerPrefs.SetInt("LevelNo", level);
        PlayerPrefs.SetInt("LevelOpened", opened);
        Host.LoadScene(2);
        Host.Frame();
    }

    /// <summary>The menu's kept objects and an EventManager, then the level's machines.</summary>
    protected static void Machines(Action build)
    {
        Menu();
        // The EventManager is built in its own Build call, ahead of the machines that raise its
        // events.
        Host.Build(() => Make("EventManager", null, true, typeof(EventManager)));
        Host.Build(build);
    }

    protected static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>
    /// Each entry is true only when GameObject.Find returns the object; entries follow the order of
    /// the names.
    /// </summary>
    protected static bool[] Shown(params string[] names) => names.Select(name => Find(name) != null).ToArray();

    protected static void Tap(string name)
    {
        // The test fails if nothing accepted the tap; the frame lets the reaction run.
        Assert.True(Scenes.Tap(name));
        Host.Frame();
    }

    protected static GameObject Make(string name, GameObject parent = null, bool active = true, params Type[] components) =>
        Scenes.Make(name, parent, active, "Untagged", components);

    protected static GameObject Make(string name, params Type[] components) => Make(name, null, true, components);

    /// <summary>
    /// Obj adds a BoxCollider and an optional tag, for objects that take part in touches.
    /// </summary>
    protected static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged", bool active = true) =>
        Scenes.Make(name, parent, active, tag, typeof(BoxCollider));

    protected static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
    {
        var component = go.AddComponent<T>();
        // Each pair sets a field by its name through Scenes.Set.
        foreach (var (field, value) in fields) Scenes.Set(component, field, value);
        return component;
    }

    protected static void Park(GameObject[] markers, float seconds = 2.2f)
    {
        // markers[0] takes the front wheel and markers[1] the rear. The default 2.2 s is past the
        // 2 s parking seen in SiteTests.
        Host.Touch(Find("FrontWheel"), markers[0]);
        Host.Touch(Find("RearWheel"), markers[1]);
        Host.Run(seconds);
    }

    protected static string Output(Action action)
    {
        // The previous writer is restored after the action, so later output goes back to the
        // console.
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        action();
        Console.SetOut(console);
        return output.ToString();
    }
}
