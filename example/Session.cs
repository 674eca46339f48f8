using System;
using System.Globalization;
using System.Linq;
using GALDAVO;
using UnityEngine;

/// <summary>
/// Plays the game from typed lines, as the engine feeds a device's touches and keys, and tells
/// what the screen would show.
/// </summary>
public static class Session
{
    /// <summary>
    /// Loads build index 0, as the engine loads the first scene; prefs null keeps them in memory.
    /// </summary>
    public static void Start(string prefs, bool android)
    {
        Engine.Reset();
        PlayerPrefs.Load(prefs);
        Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
        Engine.SceneBuilder = LevelScene.Build;
        Engine.Load(0);
        Engine.Run(0.05f);
    }

    /// <summary>
    /// Runs one line: down X Y, move X Y, up, key NAME, wait SECONDS, press BUTTON, android JSON.
    /// Returns the status, or what was wrong with the line.
    /// </summary>
    public static string Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string rest = words.Length > 1 ? words[1] : "";
        switch (words.FirstOrDefault())
        {
            case "down":
            case "move":
                float[] xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
                Input.Set(new Vector3(xy[0], xy[1]), words[0] == "down" || Input.GetMouseButton(0));
                break;
            case "up":
                Input.Set(Input.mousePosition, false);
                break;
            case "key":
                Input.PressKey(rest);
                break;
            case "wait":
                Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                return Status();
            case "press":
                if (!LevelScene.Buttons.TryGetValue(rest, out var button) || !button.gameObject.activeInHierarchy)
                {
                    return "no " + rest + " button on screen";
                }
                button.onClick.Invoke();
                Engine.Frame();
                break;
            case "android":
                try
                {
                    GALDAVOManager.Instance.AndroidCallUnityADCallBack(rest);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.GetType().Name + ": " + e.Message);
                }
                break;
            default:
                return "lines: down X Y | move X Y | up | key space|escape | wait SECONDS | press startPlay|nextLevel|retryLevel | android JSON";
        }
        Engine.Frame();
        return Status();
    }

    /// <summary>
    /// Time, level text, title, game state, player, pens (with their holders' heights), panels
    /// (and pop-up, spark) shown, the current board with its progress bar and painted pixels.
    /// </summary>
    public static string Status()
    {
        if (Engine.QuitRequested)
        {
            return "quit";
        }
        var pens = PencilsManager.instantce.transform.Cast<Transform>().Select(p => p.GetChild(1).localScale.y.ToString("F2", CultureInfo.InvariantCulture));
        int board = LevelScene.Boards.FindIndex(b => b.activeInHierarchy);
        var canvas = LevelScene.Boards[board].GetComponent<Renderer>().material.mainTexture as Texture2D;
        int painted = canvas.GetPixels(0, 0, canvas.width, canvas.height).Count(c => c.a > 0);
        var shown = LevelScene.Panels.Where(p => p.Value.activeInHierarchy).Select(p => p.Key).ToList();
        if (UiManager.instance.GetComponentInChildren<FloatUp>() != null)
        {
            shown.Add("pop-up");
        }
        if (GameObject.FindWithTag("Effect") != null)
        {
            shown.Add("spark");
        }
        return string.Format(CultureInfo.InvariantCulture, "t={0:F2} | {1} | {2} | {3} | player {4} | pens {5} [{6}] | panels: {7} | board {8} progress {9:F2} painted {10} px",
            Time.time, LevelScene.LevelText.text, LevelScene.Title.text, GameManager.instance.currentGameState, PencilController.instance.transform.position,
            pens.Count(), string.Join(" ", pens), string.Join(", ", shown),
            board, LevelScene.Fill.fillAmount, painted);
    }
}
