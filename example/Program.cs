// The engine's part for the game's scenes (issue #4): registers the scenes built in SceneBuilders.cs,
// boots the stand-in engine, steps frames at 60 per second of game time and feeds input lines from
// standard input. Usage: dotnet run --project example -- [Scene] [seconds] < input.txt
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    const int FramesPerSecond = 60;
    static int frame;

    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "MainMenu";
        double seconds = 10;
        if (args.Length > 1 && !double.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            Console.Error.WriteLine("usage: Example [Scene] [seconds] < input.txt");
            return 2;
        }
        SceneBuilders.Register();
        try
        {
            Engine.Boot(scene);
        }
        catch (ArgumentException e)
        {
            Console.Error.WriteLine(e.Message);
            return 2;
        }
        // Without redirected input (a terminal) there is nothing to read: the scene just runs.
        if (Console.IsInputRedirected)
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Feed(line);
            }
        }
        RunFrames((int)Math.Round(seconds * FramesPerSecond) - frame);
        return 0;
    }

    /// <summary>
    /// One input line: wait S | mouse X Y | down | up | touch X Y PHASE | key NAME. Fed events are
    /// seen by the scripts during the next frame, so a wait must follow them.
    /// </summary>
    static void Feed(string line)
    {
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
        {
            return;
        }
        try
        {
            switch (w[0])
            {
                case "wait":
                    RunFrames((int)Math.Round(Number(w[1]) * FramesPerSecond));
                    break;
                case "mouse":
                    Input.FeedMousePosition(new Vector3((float)Number(w[1]), (float)Number(w[2]), 0f));
                    break;
                case "down":
                case "up":
                    Input.FeedMouseButton(0, w[0] == "down");
                    break;
                case "touch":
                    Input.FeedTouch(new Vector2((float)Number(w[1]), (float)Number(w[2])), Enum.Parse<TouchPhase>(w[3], true));
                    break;
                case "key":
                    Input.FeedKey(Enum.Parse<KeyCode>(w[1], true));
                    break;
                default:
                    throw new FormatException("unknown command");
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            Console.Error.WriteLine("input line ignored (" + e.Message + "): " + line);
        }
    }

    static double Number(string s)
    {
        return double.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Steps frames of 1/60 s and prints the scene's name and the game time at each whole second.
    /// </summary>
    static void RunFrames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Step(1f / FramesPerSecond);
            frame++;
            if (frame % FramesPerSecond == 0)
            {
                Engine.Print("[time] " + SceneManager.GetActiveScene().name + " " + frame / FramesPerSecond + "s");
            }
        }
    }
}
