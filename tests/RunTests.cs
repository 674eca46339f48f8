/*
 * Checks the run from start to finish through typed input and timed waits. After startPlay the
 * pencil moves forward and is steered by dragging within x borders, with the camera and the pen
 * group following, and pens shrink only during play and leave the group once worn. Free pens on
 * the track join the group, an obstacle knocks every pen loose and leads to the lose panel, a
 * detector shoots one pen at the box, and the finish stops the player and moves the camera to the
 * end target before the board is painted and the win panel shows. Each assertion leans on the
 * speeds and delays these waits reflect.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 3 to 8 and 11: the run, the pens it gathers and loses, the finish and the win.
/// </summary>
public class RunTests
{
    [Fact]
    public void PencilRunsSteersInsideItsBordersAndTheCameraAndPensFollow()
    {
        Play.Start();
        Transform player = PencilController.instance.transform, cam = Camera.main.transform, pen = PencilsManager.instantce.transform.GetChild(0);
        Play.Run("press startPlay", "wait 1");
        // One second of play moves the player about 4 units along z, with the camera trailing
        // about 8 units behind.
        Assert.InRange(player.position.z, 3.9f, 4.2f);
        Assert.InRange(cam.position.z - player.position.z, -8.2f, -7.9f);
        // Dragging right from the screen centre tilts the pens by up to 20 degrees, a z rotation
        // between 340 and 360.
        Play.Run("down 540 800", "move 1000 800");
        Assert.InRange(pen.rotation.eulerAngles.z, 340, 359.9f);
        Play.Run("wait 0.5");
        // Half a second later the player is held at x = 2.5, its right border, while the camera
        // follows only about half of that.
        Assert.Equal(2.5f, player.position.x, 3);
        Assert.InRange(cam.position.x, 1.2f, 1.3f);
    }

    [Fact]
    public void PensWearDownOnlyInPlayAndAWornPenLeavesTheGroup()
    {
        Play.Start();
        Transform worn = PencilsManager.instantce.transform.GetChild(2), holder = worn.GetChild(1);
        Play.Run("wait 2");
        // Before play the holder keeps its starting height of 0.3, so wear happens only in play.
        Assert.Equal(0.3f, holder.localScale.y);
        Play.Run("press startPlay", "wait 1");
        // One second of play shortens it to between 0.2 and 0.29, and seven more seconds wear it
        // out so it is unparented.
        Assert.InRange(holder.localScale.y, 0.2f, 0.29f);
        Assert.Same(PencilsManager.instantce.transform, worn.parent);
        Play.Run("wait 7");
        Assert.Null(worn.parent);
    }

    [Fact]
    public void TouchingAFreePenAddsItToTheGroupWithAPopUp()
    {
        Play.Start();
        Play.Run("press startPlay");
        string log = "";
        // Polls in 0.05-second steps until the group's count of 3 changes, which marks the first
        // free pen being picked up.
        while (Play.Pens == 3)
        {
            log += Play.Run("wait 0.05");
        }
        Assert.Contains("add new Child", log);
        Transform added = PencilsManager.instantce.transform.GetChild(3);
        // The new fourth child is flagged as a child and enabled; its pop-up rises over half a
        // second and is destroyed within 1.1 seconds.
        Assert.True(added.GetComponent<PenManager>().isachild);
        Assert.True(added.GetComponent<PenManager>().enabled);
        FloatUp popUp = UiManager.instance.GetComponentInChildren<FloatUp>();
        float y = popUp.transform.position.y;
        Play.Run("wait 0.5");
        Assert.True(popUp.transform.position.y > y);
        Play.Run("wait 0.6");
        Assert.True(popUp == null);
    }

    [Fact]
    public void AnObstacleDropsThePensAndWithNoneLeftThePlayerLoses()
    {
        Play.Start(android: true);
        var pens = PencilsManager.instantce.transform.Cast<Transform>().ToList();
        // Steering left into the obstacle knocks every pen loose at once: each gets a rigidbody
        // and the count drops from 3 to 0.
        string log = Play.Run("press startPlay", "down 540 800", "move 100 800");
        while (Play.Pens == 3)
        {
            log += Play.Run("wait 0.05");
        }
        Assert.Equal(0, Play.Pens);
        Assert.All(pens, p => Assert.NotNull(p.GetComponent<Rigidbody>()));
        // The state turns to end within 2.3 seconds, but the lose panel appears only 0.4 seconds
        // later; the loose pens are destroyed within 3 more seconds, with exactly one interstitial
        // logged.
        log += Play.Run("wait 2.3");
        Assert.Equal(GameManager.GameState.end, GameManager.instance.currentGameState);
        Assert.False(Play.Shown("lose"));
        log += Play.Run("wait 0.4");
        Assert.True(Play.Shown("lose"));
        log += Play.Run("wait 3");
        Assert.All(pens, p => Assert.True(p == null));
        Assert.Equal(1, Play.Count(log, "showNativeInterstitialAd()"));
    }

    [Fact]
    public void TheDetectorShootsAPenAtTheBoxAndPensHittingTheDestroyedBoxGo()
    {
        Play.Start();
        GameObject box = GameObject.FindWithTag("Box");
        Play.Run("press startPlay", "wait 4.9");
        var pens = PencilsManager.instantce.transform.Cast<Transform>().ToList();
        Play.Run("wait 0.2");
        // At 5.1 seconds into play exactly one pen has left the group, with mass 1000: the shot at
        // the box.
        Transform shot = pens.Single(p => p.parent == null);
        Assert.Equal(1000, shot.GetComponent<Rigidbody>().mass);
        Play.Run("wait 0.8");
        Assert.Equal("Destroyed", box.tag);
        // Pens still grouped after the box is destroyed survive one more second and are gone two
        // seconds later.
        var group = PencilsManager.instantce.transform.Cast<Transform>().ToList();
        Play.Run("wait 1");
        Assert.All(group, p => Assert.True(p != null));
        Play.Run("wait 2");
        Assert.All(group, p => Assert.True(p == null));

        // Steered right, the pens pass beside the box, and the shot pen turns to its target.
        Play.Start();
        box = GameObject.FindWithTag("Box");
        Play.Run("press startPlay", "down 540 800", "move 650 800", "wait 4.9");
        pens = PencilsManager.instantce.transform.Cast<Transform>().ToList();
        Play.Run("wait 4", "up");
        Assert.Equal("Destroyed", box.tag);
        // The shot pen is found as the only one carrying a rigidbody, and after four seconds it
        // rests within 0.1 of (0.3, 0.5, 27).
        shot = pens.Single(p => p.GetComponent<Rigidbody>());
        Assert.True(Vector3.Distance(new Vector3(0.3f, 0.5f, 27), shot.position) < 0.1f);
    }

    [Fact]
    public void TheFinishEndsTheRunAndTheCameraMovesToTheEndTarget()
    {
        Play.Start();
        // Nine seconds reach the finish: the state is end, the in-game panel stays and the player
        // counts as winning.
        Play.Run("press startPlay", "wait 9");
        Assert.Equal(GameManager.GameState.end, GameManager.instance.currentGameState);
        Assert.True(Play.Shown("in-game"));
        Assert.True(PencilController.instance.isWinning());
        float z = PencilController.instance.transform.position.z;
        Play.Run("wait 2");
        // The player's z stays fixed, and two seconds bring the camera within 0.01 of the end
        // target.
        Assert.Equal(z, PencilController.instance.transform.position.z);
        Assert.True(Vector3.Distance(Camera.main.transform.position, GameObject.FindWithTag("EndCamTarget").transform.position) < 0.01f);
    }

    [Fact]
    public void WithNoPensLeftAfterTheFinishTheWinPanelFollows()
    {
        Play.Start(android: true);
        string log = Play.ToBoard();
        // Taps every 0.2 seconds until no pen is left; the in-game panel is hidden 1.2 seconds
        // later, but the win panel appears only after a further wait, with a single interstitial
        // logged over the whole run.
        while (Play.Pens > 0)
        {
            log += Play.TapBoard() + Play.Run("wait 0.2");
        }
        log += Play.Run("wait 1.2");
        Assert.False(Play.Shown("in-game"));
        Assert.False(Play.Shown("win"));
        log += Play.Run("wait 0.3", "wait 3");
        Assert.True(Play.Shown("win"));
        Assert.Equal(1, Play.Count(log, "showNativeInterstitialAd()"));
    }
}
