/*
 * Parses one typed line into space-separated words and dispatches on the first word. wait advances
 * the engine frame by frame, tilt sets the accelerometer reading, press and touch deliver messages
 * through SendMessage, and show prints an object tree. Number and Find are the shared parsers.
 * Every failure leaves as an exception for the caller to print.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Turns the player's typed commands into the engine's input: time passing, the phone's tilt,
/// button presses, the ball touching things, and a look at the screen.
/// </summary>
public static class Commands
{
    public const string Help = "wait S | tilt X Y | press PATH METHOD | touch PATH | show [PATH] | quit";

    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        switch (words[0])
        {
            case "wait":
                // Seconds become whole frames: wait 1 with a deltaTime of 0.02 gives 50 steps. A
                // time under half a frame rounds to 0 and steps nothing.
                for (int frames = (int)Math.Round(Number(words[1]) / Time.deltaTime); frames > 0; frames--)
                    Engine.Step();
                break;
            case "tilt":
                Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), 0);
                break;
            case "press":
                Find(words[1]).SendMessage(words[2]);
                break;
            case "touch":
                var ball = UnityEngine.Object.FindObjectOfType<Ball>() ?? throw new InvalidOperationException("no ball in play");
                // Fakes the ball entering the named object's trigger, passing that object's
                // Collider as the message argument.
                ball.SendMessage("OnTriggerEnter", Find(words[1]).GetComponent<Collider>());
                break;
            case "show":
                foreach (var root in words.Length > 1 ? new[] { Find(words[1]) } : Engine.Roots)
                    Show(root.transform, words.Length > 1 ? words[1] : root.name);
                break;
            default:
                throw new ArgumentException("unknown command; the commands are: " + Help);
        }
    }

    /// <summary>
    /// Uses the invariant culture, so 0.5 parses with a dot under any system locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// GameObject.Find only sees active objects, so a path through a hidden panel fails here.
    /// </summary>
    static GameObject Find(string path) => GameObject.Find(path) ?? throw new ArgumentException("no active object at " + path);

    static void Show(Transform t, string path)
    {
        var text = t.GetComponent<UILabel>()?.text ?? t.GetComponent<TextMesh>()?.text;
        // A gauge is drawn scaled on x by its progress.
        if (text == null && t.localScale.x < 1)
            text = string.Format(CultureInfo.InvariantCulture, "{0:0.##} full", t.localScale.x);
        // Newlines are escaped so that each object stays on one output line.
        Console.WriteLine(text == null ? path : path + ": " + text.Replace("\n", "\\n"));
        foreach (Transform child in t)
            if (child.gameObject.activeSelf)
                Show(child, path + "/" + child.name);
    }
}
