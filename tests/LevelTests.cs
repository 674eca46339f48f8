/*
 * Checks the level flow around the run. The saved LevelIndex sets both the loaded scene's build
 * index and the level label, with 1 on empty prefs, and the play button hides its panel and moves
 * the state from wait to play. Winning saves and loads the next index, wrapping from 24 to 0 with
 * Android ad calls on the way, while retry reloads the same scene in the wait state. Escape
 * requests quitting, and the hand guide, once dismissed by a tap, stays hidden in later sessions
 * from the same prefs.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Jobs 1, 2, 12, 13 and 14: the level's start, its buttons, quitting and the hand guide.
/// </summary>
public class LevelTests
{
    [Fact]
    public void LevelStartShowsAndLoadsTheSavedLevel()
    {
        Play.Start();
        Assert.Equal("Level 1", LevelScene.LevelText.text);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

        // LevelIndex=0 is kept as given, so index 0 is a real level and not a fallback to the
        // default.
        Play.Start(prefs: "LevelIndex=0");
        Assert.Equal("Level 0", LevelScene.LevelText.text);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void PlayButtonHidesThePanelAndStartsPlay()
    {
        Play.Start();
        Assert.Equal(GameManager.GameState.wait, GameManager.instance.currentGameState);
        Play.Run("press startPlay");
        Assert.False(Play.Shown("play"));
        Assert.Equal(GameManager.GameState.play, GameManager.instance.currentGameState);
    }

    [Fact]
    public void NextLevelSavesTheNextIndexAsksForAdsAndLoadsIt()
    {
        string prefs = Play.Start(android: true);
        Play.ToBoard();
        // All pens must be used on the board before the win panel's next-level button can be
        // pressed.
        string log = Play.UseAllPens() + Play.Run("press nextLevel");
        Assert.Contains("com.changwan.game.Helper.showFullscreenAdNext()", log);
        Assert.Contains("com.changwan.game.Helper.showBannerAdView()", log);
        // From the default level 1 the next index is 2, saved to prefs and used as the scene's
        // build index.
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Contains("LevelIndex=2", File.ReadAllLines(prefs));
        Assert.Equal("Level 2", LevelScene.LevelText.text);
        Assert.True(Play.Shown("play"));
    }

    [Fact]
    public void LevelsWrapAfter24AndRetryKeepsTheLevel()
    {
        // Losing on level 24 and retrying keeps scene 24; the two warnings show two ad calls are
        // attempted in a non-Android session.
        string prefs = Play.Start(prefs: "LevelIndex=24");
        Play.Lose();
        Assert.True(Play.Shown("lose"));
        string log = Play.Run("press retryLevel");
        Assert.Equal(2, Play.Count(log, "GALDAVOManager is't init!"));
        Assert.Equal(24, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(GameManager.GameState.wait, GameManager.instance.currentGameState);

        // Winning level 24 wraps to 0 for the scene, the saved index and the label.
        Play.ToBoard();
        Play.UseAllPens();
        Play.Run("press nextLevel");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Contains("LevelIndex=0", File.ReadAllLines(prefs));
        Assert.Equal("Level 0", LevelScene.LevelText.text);
    }

    [Fact]
    public void EscapeQuits()
    {
        Play.Start();
        // Session.Run answers "quit" for the escape key, and the engine records the quit request.
        Assert.Equal("quit", Session.Run("key escape"));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void HandGuideHidesAtTheFirstTapAndStaysHidden()
    {
        string prefs = Play.Start();
        // The guide shows within half a second of the start, and the first tap anywhere hides it.
        Play.Run("wait 0.5");
        Assert.True(Play.Shown("hand guide"));
        Play.Run("down 500 500", "up");
        Assert.False(Play.Shown("hand guide"));

        // A new session from the same prefs file keeps it hidden, so the dismissal is saved.
        Session.Start(prefs, false);
        Assert.False(Play.Shown("hand guide"));
    }
}
