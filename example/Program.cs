/*
 * Reads standard input line by line, echoes each line after "> " and maps its first word onto the
 * host: taps, waits, axes, the escape key, trigger contacts, animation events, app pause and a
 * printout of the scene. Most commands act and then run one frame, so scripts see the input in
 * their next Update, while wait runs frames for its seconds instead.
 */
using System;
using System.Globalization;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

// Does Unity's part for the game's scripts: registers the build's scenes, loads scene 1, runs frames
// of 1/30 s of game time and turns each line of standard input into host input, until the input
// ends or the game quits.
Scenes.Register();
Host.LoadScene(1);
// Start and the first Update only run inside a frame, so the menu scripts have started before the
// first command is read.
Host.Frame();
string line;
while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    Console.WriteLine("> " + line.Trim());
    GameObject Named(int i)
    {
        var go = words.Length > i ? GameObject.Find(words[i]) : null;
        if (go == null) Console.WriteLine("no active object named " + (words.Length > i ? words[i] : "(none)"));
        return go;
    }
    switch (words[0])
    {
        case "tap" when words.Length == 2:
            var tapped = Scenes.Tap(words[1]);
            // Tap gives three results: null when no button with a recorded click has the name,
            // false when the button is not interactable, and true when its click ran.
            Console.WriteLine(tapped == null ? "no button named " + words[1] : tapped == false ? words[1] + " is locked" : "tapped " + words[1]);
            Host.Frame();
            break;
        // Invariant culture makes "0.5" parse the same on any locale; a malformed number or an
        // extra word falls through to the unknown-command message.
        case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
            Host.Run(seconds);
            break;
        case "axis" when words.Length == 3 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var value):
            CrossPlatformInputManager.SetAxis(words[1], value);
            Host.Frame();
            break;
        case "key" when words.Length == 2 && words[1] == "escape":
            Host.PressKey(KeyCode.Escape);
            Host.Frame();
            break;
        case "touch" when words.Length == 3:
        case "part" when words.Length == 3:
            // Both names are looked up, each printing its own notice, before a missing one stops
            // the command without a frame.
            GameObject a = Named(1), b = Named(2);
            if (a == null || b == null) break;
            if (words[0] == "touch") Host.Touch(a, b);
            else Host.Part(a, b);
            Host.Frame();
            break;
        case "event" when words.Length == 3:
            var target = Named(1);
            if (target == null) break;
            Host.AnimationEvent(target, words[2]);
            Host.Frame();
            break;
        case "pause":
        case "resume":
            Host.Pause(words[0] == "pause");
            Host.Frame();
            break;
        case "show":
            foreach (var root in UnityEngine.Object.FindObjectsOfType<Transform>()) if (root.parent == null) Show(root, 0);
            break;
        default:
            Console.WriteLine("unknown command: " + line.Trim());
            break;
    }
}

// Prints the object and its active children, with the text of each Text and the fill of each Image.
static void Show(Transform t, int depth)
{
    var text = t.GetComponent<Text>();
    var image = t.GetComponent<Image>();
    Console.WriteLine(new string(' ', 2 * depth) + t.name + (text != null ? " \"" + text.text + "\"" : "")
        + (image != null ? " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : ""));
    // A child switched off by its own activeSelf is left out together with all of its descendants.
    for (int i = 0; i < t.childCount; i++) if (t.GetChild(i).gameObject.activeSelf) Show(t.GetChild(i), depth + 1);
}
