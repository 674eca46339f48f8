/*
 * Checks painting the art board after the run: a tap shoots a pen, and after its flight a patch of
 * the board's picture is copied onto the transparent canvas texture. The painted-pixel count is
 * saved in the prefs file as CurrentPaintedPixels and drives the progress fill, so a new session
 * from the same file must restore it. When the count reaches the whole picture, the full picture
 * is shown, the count resets, and after a pause the next board in LevelScene.Boards is activated,
 * wrapping back to the first and saving CurrentArtBoard.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 9 and 10: painting the art board, and the next board once one is complete.
/// </summary>
public class BoardTests
{
    /// <summary>
    /// Pixel count of a whole picture; the progress fill is the painted pixels divided by this.
    /// </summary>
    private const int Total = LevelScene.PictureWidth * LevelScene.PictureHeight;

    [Fact]
    public void ATapShootsAPenAndAPatchOfThePictureFollowsWithTheProgress()
    {
        string prefs = Play.Start();
        Play.ToBoard();
        int pens = Play.Pens;
        // After 1.2 seconds the pen has left the group but the canvas is still empty; the patch
        // lands within the next 0.2 seconds while the hit spark fades.
        string log = Play.TapBoard() + Play.Run("wait 1.2");
        Assert.Contains("Hit point", log);
        Assert.Equal(pens - 1, Play.Pens);
        Assert.Equal(0, Play.Painted(Play.Canvas()));
        SpriteRenderer spark = GameObject.FindWithTag("Effect").GetComponent<SpriteRenderer>();
        float alpha = spark.color.a;
        Play.Run("wait 0.2");
        Assert.True(spark.color.a < alpha);

        // The saved count is read straight from the prefs file; one patch paints between 100×100
        // and 249×149 pixels, and the canvas must hold exactly that many non-transparent pixels.
        int painted = int.Parse(File.ReadAllLines(prefs).Single(l => l.StartsWith("CurrentPaintedPixels=")).Split('=')[1]);
        Assert.InRange(painted, 100 * 100, 249 * 149);
        Assert.Equal(painted, Play.Painted(Play.Canvas()));
        Color[] canvas = Play.Canvas().GetPixels(0, 0, LevelScene.PictureWidth, LevelScene.PictureHeight);
        Color[] picture = LevelScene.Boards[0].GetComponent<RaycastTarget>().currentTexture.GetPixels(0, 0, LevelScene.PictureWidth, LevelScene.PictureHeight);
        // Every painted pixel must equal the picture pixel at the same index, so a patch copies
        // the picture rather than a flat colour.
        Assert.All(Enumerable.Range(0, Total).Where(i => canvas[i].a > 0), i => Assert.Equal(picture[i], canvas[i]));
        Assert.Equal((float)painted / Total, LevelScene.Fill.fillAmount, 4);

        // A second tap further right must raise the progress without errors, and a new session
        // from the same prefs file restores that fill.
        log = Play.Run("down 900 1250", "up", "wait 1.5");
        Assert.DoesNotContain("ERROR", log);
        float progress = LevelScene.Fill.fillAmount;
        Assert.True(progress > (float)painted / Total);
        Session.Start(prefs, false);
        Assert.Equal(progress, LevelScene.Fill.fillAmount, 4);
    }

    [Fact]
    public void ACompleteBoardShowsThePictureAndTheNextBoardFollowsWrappingToTheFirst()
    {
        // Starting 2000 pixels short of Total, a single patch of at least 100×100 = 10000 pixels
        // completes the picture.
        string prefs = Play.Start(prefs: "CurrentPaintedPixels=" + (Total - 2000));
        Play.ToBoard();
        Play.TapBoard();
        Play.Run("wait 1.5");
        // On completion the canvas becomes the picture texture itself and the saved count resets
        // to 0, yet the board stays active for at least 1.5 seconds before the switch.
        Assert.Same(LevelScene.Boards[0].GetComponent<RaycastTarget>().currentTexture, Play.Canvas());
        Assert.Contains("CurrentPaintedPixels=0", File.ReadAllLines(prefs));
        Assert.True(LevelScene.Boards[0].activeInHierarchy);
        Play.Run("wait 2");
        Assert.False(LevelScene.Boards[0].activeInHierarchy);
        Assert.True(LevelScene.Boards[1].activeInHierarchy);
        Assert.Contains("CurrentArtBoard=1", File.ReadAllLines(prefs));

        // Completing board 1 wraps back to board 0, with an empty canvas and a zero fill.
        prefs = Play.Start(prefs: new[] { "CurrentArtBoard=1", "CurrentPaintedPixels=" + (Total - 2000) });
        Assert.True(LevelScene.Boards[1].activeInHierarchy);
        Play.ToBoard();
        Play.TapBoard();
        Play.Run("wait 3.5");
        Assert.True(LevelScene.Boards[0].activeInHierarchy);
        Assert.Contains("CurrentArtBoard=0", File.ReadAllLines(prefs));
        Assert.Equal(0, Play.Painted(Play.Canvas()));
        Assert.Equal(0, LevelScene.Fill.fillAmount);
    }
}
