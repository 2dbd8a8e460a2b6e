using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the scene, then reads one command a line from standard input and runs the
/// engine stand-in's loop. The end of input quits. Option: --data DIR (the save folder).
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        int data = Array.IndexOf(args, "--data");
        if (data >= 0 && data + 1 < args.Length) Application.persistentDataPath = Path.GetFullPath(args[data + 1]);
        Directory.CreateDirectory(Application.persistentDataPath);
        Scene.Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                if (!Commands.Run(line)) return;
            }
            catch (Exception e)
            {
                Console.WriteLine("Command failed: " + e.Message);
            }
        }
        Commands.Run("quit");
    }
}

/// <summary>The typed commands, as a player's touches, clicks and app switches.</summary>
public static class Commands
{
    /// <summary>Runs one command; false once the game has quit.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string rest = words.Length > 1 ? words[1] : string.Empty;
        float[] numbers = rest.Split(' ').Select(n => float.TryParse(n, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0f).ToArray();
        switch (words[0])
        {
            case "wait":
                PlayerLoop.Run(numbers[0]);
                break;
            case "tap":
                Tap(numbers[0], numbers[1]);
                break;
            case "drag":
                Drag(numbers[0], numbers[1], numbers[2]);
                break;
            case "click":
                Click(rest);
                break;
            case "toggle":
                int space = rest.LastIndexOf(' ');
                Find(rest.Substring(0, space)).GetComponent<Toggle>().isOn = rest.Substring(space + 1) == "on";
                break;
            case "pause":
                PlayerLoop.SendApplicationPause(true);
                break;
            case "resume":
                PlayerLoop.SendApplicationPause(false);
                PlayerLoop.Step();
                break;
            case "quit":
                PlayerLoop.SendApplicationQuit();
                return false;
            case "show":
                Console.WriteLine(Show());
                break;
            default:
                Console.WriteLine("Unknown command: " + line);
                break;
        }
        return true;
    }

    /// <summary>A touch that goes down and up in place.</summary>
    public static void Tap(float x, float y)
    {
        Touch(TouchPhase.Began, x, y, 0);
        Touch(TouchPhase.Ended, x, y, 0);
        UnityEngine.Input.touches = new Touch[0];
        PlayerLoop.Step();
    }

    /// <summary>A touch that goes down at y1, moves to y2 at 30 pixels a frame, and lifts.</summary>
    public static void Drag(float x, float y1, float y2)
    {
        Touch(TouchPhase.Began, x, y1, 0);
        float step = Math.Sign(y2 - y1) * 30f;
        float y = y1;
        while (Math.Abs(y2 - y) > 30f)
        {
            y += step;
            Touch(TouchPhase.Moved, x, y, step);
        }
        Touch(TouchPhase.Moved, x, y2, y2 - y);
        Touch(TouchPhase.Ended, x, y2, 0);
        UnityEngine.Input.touches = new Touch[0];
        PlayerLoop.Step();
    }

    static void Touch(TouchPhase phase, float x, float y, float dy)
    {
        UnityEngine.Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, y), deltaPosition = new Vector2(0, dy), deltaTime = PlayerLoop.frameStep } };
        PlayerLoop.Step();
    }

    /// <summary>Clicks the Button at that path, then lets a frame pass.</summary>
    public static bool Click(string path)
    {
        GameObject target = Find(path);
        bool clicked = PlayerLoop.Click(target);
        if (!clicked) Console.WriteLine("Not clickable: " + path);
        PlayerLoop.Step();
        return clicked;
    }

    /// <summary>
    /// The object at a hierarchy path (or its end, or a unique name); "PATH#n" takes the n-th of
    /// several, counting from 0, active ones first.
    /// </summary>
    public static GameObject Find(string path)
    {
        int hash = path.LastIndexOf('#');
        int index = hash > 0 ? int.Parse(path.Substring(hash + 1)) : 0;
        if (hash > 0) path = path.Substring(0, hash);
        GameObject[] found = PlayerLoop.Objects.Where(o => PathOf(o) == path || PathOf(o).EndsWith("/" + path) || o.name == path)
            .OrderBy(o => o.activeInHierarchy ? 0 : 1).ToArray();
        if (index >= found.Length) throw new ArgumentException("No object at " + path);
        return found[index];
    }

    public static string PathOf(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return path;
    }

    /// <summary>The screen as text: the camera, then every active Text as path: text.</summary>
    public static string Show()
    {
        List<string> lines = new List<string> { "camera: " + Camera.main.transform.position };
        foreach (GameObject go in PlayerLoop.Objects)
        {
            Text text = go.GetComponent<Text>();
            if (text != null && go.activeInHierarchy) lines.Add(PathOf(go) + ": " + text.text.Replace("\n", " | "));
        }
        return string.Join(Environment.NewLine, lines);
    }
}
