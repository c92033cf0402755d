using System;
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts clean and counts the level-complete and level-failed events it sees.
/// </summary>
public abstract class Play : IDisposable
{
    protected int completed, failed;

    protected Play()
    {
        Host.Reset();
        GameConstants.Paused = GameConstants.LevelComplete = GameConstants.LevelFailed = false;
        EventManager.OnLevelComplete += Complete;
        EventManager.OnLevelFailed += Fail;
    }

    void Complete() => completed++;
    void Fail() => failed++;

    public void Dispose()
    {
        EventManager.OnLevelComplete -= Complete;
        EventManager.OnLevelFailed -= Fail;
    }

    /// <summary>The main menu scene, as the game starts.</summary>
    protected static void Menu()
    {
        Scenes.Register();
        Host.LoadScene(1);
        Host.Frame();
    }

    /// <summary>The gameplay scene of that level, after the menu.</summary>
    protected static void Level(int level, int opened = 1)
    {
        Menu();
        PlayerPrefs.SetInt("LevelNo", level);
        PlayerPrefs.SetInt("LevelOpened", opened);
        Host.LoadScene(2);
        Host.Frame();
    }

    /// <summary>The menu's persistent objects and an EventManager, for a level's machines.</summary>
    protected static void Machines()
    {
        Menu();
        Host.Build(() => Scenes.Make("EventManager", null, true, "Untagged", typeof(EventManager)));
    }

    protected static GameObject Find(string name) => GameObject.Find(name);

    protected static void Tap(string name)
    {
        Assert.True(Scenes.Tap(name));
        Host.Frame();
    }

    /// <summary>An object with a collider, for contacts.</summary>
    protected static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged", bool active = true) =>
        Scenes.Make(name, parent, active, tag, typeof(BoxCollider));

    protected static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
    {
        var component = go.AddComponent<T>();
        foreach (var (field, value) in fields) Scenes.Set(component, field, value);
        return component;
    }

    /// <summary>A parking zone under the parent, with its two markers.</summary>
    protected static GameObject[] Zone(GameObject parent)
    {
        var zone = Obj("Zone", parent);
        var markers = new[] { Obj("MarkerA", zone, "Wheel"), Obj("MarkerB", zone, "Wheel") };
        foreach (var marker in markers) marker.AddComponent<ParkingCollider>();
        return markers;
    }

    /// <summary>Both wheels into the zone's markers, then the given seconds.</summary>
    protected static void Park(GameObject[] markers, float seconds = 2.2f)
    {
        Host.Touch(Find("FrontWheel"), markers[0]);
        Host.Touch(Find("RearWheel"), markers[1]);
        Host.Run(seconds);
    }

    protected static string Output(Action action)
    {
        var original = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(original); }
        return output.ToString();
    }
}
