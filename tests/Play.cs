using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Util;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's game and plays typed lines, as a person runs it.
/// </summary>
public static class Play
{
    /// <summary>
    /// A fresh start with these saved prefs ("Key=1"), in the given language; returns the prefs
    /// file.
    /// </summary>
    public static string Start(bool android = false, SystemLanguage language = SystemLanguage.English, params string[] prefs)
    {
        string file = Path.GetTempFileName();
        File.WriteAllLines(file, prefs);
        Application.systemLanguage = language;
        LanguageUtil.Instance.InitLanguageUtil();
        Session.Start(file, android);
        return file;
    }

    /// <summary>
    /// Runs the lines and returns what was printed, logs and status lines.
    /// </summary>
    public static string Run(params string[] lines) => Logged(() => Array.ForEach(lines, l => Session.Run(l)));

    public static string Logged(Action action)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    public static int Count(string text, string part) => text.Split(part).Length - 1;

    public static int Pens => PencilsManager.instantce.childsCount();

    public static bool Shown(string panel) => LevelScene.Panels[panel].activeInHierarchy;

    /// <summary>
    /// Runs to the finish on the straight line and waits for the camera to reach the board.
    /// </summary>
    public static string ToBoard() => Run("press startPlay", "wait 10", "wait 2");

    /// <summary>
    /// A tap on the board's lower left part.
    /// </summary>
    public static string TapBoard() => Run("down 240 735", "up");

    /// <summary>
    /// Taps the board until no pen is left, then waits for the win panel.
    /// </summary>
    public static string UseAllPens()
    {
        string log = "";
        while (Pens > 0)
        {
            log += TapBoard() + Run("wait 1");
        }
        return log + Run("wait 3");
    }

    /// <summary>
    /// Steers left into the obstacle, which takes every pen.
    /// </summary>
    public static string Lose() => Run("press startPlay", "down 540 800", "move 100 800", "wait 8", "up");

    public static Texture2D Canvas(int board = 0) => (Texture2D)LevelScene.Boards[board].GetComponent<Renderer>().material.mainTexture;

    public static int Painted(Texture2D texture) => texture.GetPixels(0, 0, texture.width, texture.height).Count(c => c.a > 0);
}
