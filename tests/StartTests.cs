/*
 * Checks the start screen and the way into play. It covers the first level loading behind a start
 * screen faded to full transparency, and a click that circles the camera before opening the run
 * phase with the rows below the band dark. It also covers swipes that turn the camera around the
 * tower and coast to a stop, and the first-level guide that sweeps until a long swipe.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    static Vector3 CameraAt => Camera.main.transform.position;

    [Fact]
    public void StartLoadsTheFirstLevelBehindAFadingStartScreen()
    {
        TestGame.Start();
        string shown = TestGame.Run("wait 2", "screen", "map");
        Assert.Contains("UIGameStart: [imgMainBg] txtStartTips \"Tap to start\"", shown);
        Assert.Contains("UIMainBtns: [btnSetting] [btnNoAds]", shown);
        Assert.Contains("txtCurLevelNum \"1\"", shown);
        Assert.Contains("txtNextLevelNum \"2\"", shown);
        // The map prints rows from the highest number down, one letter per piece. Carriage returns
        // are removed so the check holds on any line ending.
        Assert.Contains(" 2 RRRYYYBBBRRRYYY\n 1 RRRYYYBBBRRRYYY\n 0 RRRYYYBBBRRRYYY", shown.Replace("\r", ""));
        // After two seconds the start background's alpha has reached 0.
        Assert.Equal(0, ((UIGameStart)APP.UIManager.GetUIByType("UIGameStart")).imgMainBg.color.a);
        TestGame.Play();
        Assert.Contains("txtLeftMoves \"4\"", TestGame.Screen());
    }

    [Fact]
    public void TheStartScreenClickCirclesTheCameraThenOpensPlayAndLocksRowsBelowTheBand()
    {
        TestGame.Start();
        APP.GameData.SetCurGameLevel(1);
        TestGame.Run("wait 2", "click imgMainBg", "wait 2");
        // Two seconds after the click the phase is ON_START, and taps stay off while the camera
        // circles.
        Assert.True(APP.GameData.IsGamePhase(GAME_PHASE.ON_START));
        Vector3 circling = CameraAt;
        TestGame.Run("wait 1");
        Assert.NotEqual(circling, CameraAt);
        Assert.False(APP.MapService.canClick);
        TestGame.Run("wait 5");
        // Eight seconds after the click the phase is ON_RUN and taps are on.
        Assert.True(APP.GameData.IsGamePhase(GAME_PHASE.ON_RUN));
        Assert.True(APP.MapService.canClick);
        // The progress is checked once a second, however often the phase went through start.
        var checks = new Listener();
        APP.EventManager.AddEventListener(EventCode.UPDATE_LEVEL_PERCENT, checks);
        TestGame.Run("wait 5");
        // Five seconds at one check a second allows 4 to 6 counts, depending on where the checks
        // fall at each edge.
        Assert.InRange(checks.got.Count, 4, 6);
        // On level index 1, rows 0 to 3 are dark below the lit band.
        Assert.Contains(" 4 YYYGGGPPPRRRYYY\n 3 DDDDDDDDDDDDDDD\n 2 DDDDDDDDDDDDDDD\n 1 DDDDDDDDDDDDDDD\n 0 DDDDDDDDDDDDDDD", TestGame.Map().Replace("\r", ""));
        // As the top comes down, the rows below the band light up again.
        for (int row = 9; row < 12; row++)
            for (int col = 0; col < 15; col++) TestGame.Piece(row, col).gameObject.SetActive(false);
        // Hiding rows 9 to 11 lowers the band, so row 1 lights up while row 0 stays dark.
        Assert.Contains(" 1 RRRYYYGGGPPPRRR\n 0 DDDDDDDDDDDDDDD", TestGame.Run("wait 2", "map").Replace("\r", ""));
    }

    [Fact]
    public void ASwipeTurnsTheCameraAroundTheTowerAndItCoastsToAStop()
    {
        TestGame.Start();
        APP.GameData.SetCurGameLevel(1);
        TestGame.Play();
        Vector3 before = CameraAt;
        TestGame.Run("swipe 300");
        Vector3 released = CameraAt;
        // The camera stays on a circle of radius 20 around the vertical axis.
        Assert.Equal(20, new Vector3(released.x, 0, released.z).magnitude, 2);
        // A 300-pixel swipe moves it more than 5 units toward negative x.
        Assert.True(released.x < before.x - 5);
        TestGame.Run("wait 0.2");
        // It keeps moving after release and has stopped within three seconds.
        Assert.NotEqual(released, CameraAt);
        TestGame.Run("wait 3");
        Vector3 stopped = CameraAt;
        TestGame.Run("wait 1");
        Assert.Equal(stopped, CameraAt);
    }

    [Fact]
    public void TheFirstLevelGuideSweepsUntilALongSwipeGivesTheTip()
    {
        TestGame.Start();
        TestGame.Play();
        var finger = GameObject.Find("ImgFinger");
        Vector3 fingerAt = finger.transform.position, cameraAt = CameraAt;
        TestGame.Run("wait 0.5");
        // The guide finger and the camera move on their own before any touch.
        Assert.NotEqual(fingerAt, finger.transform.position);
        Assert.NotEqual(cameraAt, CameraAt);
        string shown = TestGame.Run("swipe 200", "screen");
        // The long swipe hides the finger and shows the tip.
        Assert.False(finger.activeSelf);
        Assert.Contains("UIMessageTips: txtMsgTips \"Click a block with the same color of the ball\"", shown);
    }
}
