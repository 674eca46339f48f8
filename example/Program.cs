using System;
using UnityEngine;

/// <summary>
/// The start: does the engine's part for the game's scripts. Options: --android (the platform is
/// Android, so ads and tips go through the Android bridge), --prefs FILE (where PlayerPrefs are
/// kept; game.prefs by default). Reads lines (see Session.Run) until the input ends or the game
/// quits, and prints a status line after each.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        int prefs = Array.IndexOf(args, "--prefs");
        Session.Start(prefs >= 0 && prefs + 1 < args.Length ? args[prefs + 1] : "game.prefs", Array.IndexOf(args, "--android") >= 0);
        Console.WriteLine(Session.Status());
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
            {
                Console.WriteLine(Session.Run(line));
            }
        }
    }
}
