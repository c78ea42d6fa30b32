/*
 * Plays a level until the moves run out and checks what follows. This covers the extra-moves offer
 * and the rewarded ad that grants three moves, failing the level when the offer is cancelled, the
 * tip when no ad can show, the time-out timer, and a last ball that wins the level. TestGame.Start
 * loads the scene on cleared saved data, and TestGame.Play brings it to the run phase of the
 * current level.
 */
using System.Linq;
using com.meet.admanager.android;
using UnityEngine;
using Xunit;

public class OutOfMovesTests
{
    [Fact]
    public void ConfirmingTheOfferPlaysTheRewardedAdAndGivesThreeMoves()
    {
        TestGame.Start();
        TestGame.Play();
        // RunOut bounces wrong-coloured balls until no move is left and then waits out the
        // time-out, so the offer screen is up.
        Assert.Contains("UIExtraMoves:", TestGame.RunOut());
        string after = TestGame.Run("click btnConfirm", "wait 1", "screen");
        Assert.DoesNotContain("UIExtraMoves:", after);
        Assert.Contains("txtLeftMoves \"3\"", after);
        // Banners can show on their own timer, so only the other ads are compared.
        Assert.Equal(new[] { "rewarded" }, AdManager.Shown.Where(a => a != "banner"));
        // The events come back in the order they were tracked, so the success event is checked
        // before the start event. Level index 0 is reported as level 1.
        Assert.Equal(new[] { "3more_moves_success {\"level\":1}", "3more_moves_start {\"level\":1}" }, TestGame.Logged("3more"));
        TestGame.Shoot(TestGame.Aim(false));
        // The rewarded ad gives three moves, and one shot leaves 2.
        Assert.Equal(2, APP.GameData.GetCurTotalMoves());
    }

    [Fact]
    public void CancellingTheOfferFailsTheLevelAndTheStartScreenShowsTheFailedMark()
    {
        TestGame.Start();
        // Level index 1 is reported as level 2 in the analytics and on the start screen.
        APP.GameData.SetCurGameLevel(1);
        TestGame.Play();
        TestGame.Shoot(TestGame.Aim());
        // Cutting the moves to one after the first shot means RunOut needs a single bounce, and
        // some progress is already made.
        APP.GameData.SetCurTotalMoves(1);
        Assert.Contains("UIExtraMoves:", TestGame.RunOut());
        float reached = APP.GameData.GetCurLevelPercent();
        Assert.True(reached > 0);
        string failed = TestGame.Run("click btnCancel", "wait 1", "screen");
        Assert.Contains("UILevelFailed: txtTips \"Level Failed\"", failed);
        Assert.Contains("Failure", VibrationManager.Played);
        // The saved failed percent must match the progress at the time of the offer, to three
        // decimals.
        Assert.Equal(reached, PlayerPrefs.GetFloat(Constants.SDKEY_LEVEL_FAILD_PERCENT_RECORD), 3);
        Assert.Equal(new[] { "level_failed {\"level\":2}" }, TestGame.Logged("level_failed"));
        string start = TestGame.Run("wait 4", "screen");
        Assert.Contains("UIGameStart:", start);
        Assert.DoesNotContain("UILevelFailed", start);
        Assert.Contains("txtCurLevelNum \"2\"", start);
        // The start screen truncates the saved fraction to a whole percent, so 0.456 would show as
        // 45%.
        Assert.Contains("txtFailedProgress \"" + (int)(reached * 100) + "%\"", start);
        Assert.True(((UIGameProgress)APP.UIManager.GetUIByType("UIGameProgress")).failedSlider.gameObject.activeSelf);
    }

    [Fact]
    public void WithNoAdToShowTheOfferStaysAndATipSaysSo()
    {
        // With the purchase flag saved before start, no ad is shown, so confirming cannot get a
        // rewarded ad.
        TestGame.Start(saved: () => PlayerPrefs.SetInt(Constants.SDKEY_IS_PURCHASE_IN_APP, 1));
        TestGame.Play();
        TestGame.RunOut();
        string shown = TestGame.Run("click btnConfirm", "wait 0.5", "screen");
        Assert.Contains("UIMessageTips: txtMsgTips \"The video is not ready, please retry later.\"", shown);
        Assert.Contains("UIExtraMoves:", shown);
        Assert.Empty(AdManager.Shown);
    }

    [Fact]
    public void TheTimeOutCountsThreeSecondsFromItsLatestShowAndEndsWhenHidden()
    {
        TestGame.Start();
        TestGame.Play();
        int first = 0, second = 0;
        // The cast selects the ShowUI overload that takes a callback, and the counters record
        // which callback fired.
        APP.UIManager.ShowUI("UITimeOut", (System.Action)(() => first++));
        TestGame.Run("wait 1");
        APP.UIManager.HideUI("UITimeOut");
        TestGame.Run("wait 3");
        // Hiding the screen one second after showing it stops the count, so the callback never
        // runs, even four seconds after the show.
        Assert.Equal(0, first);
        APP.UIManager.ShowUI("UITimeOut", (System.Action)(() => first++));
        TestGame.Run("wait 2");
        // Showing the screen again two seconds in restarts the three-second count and replaces the
        // callback. The first callback would have fired at 3 s, but only the second one fires, 3 s
        // after its own show.
        APP.UIManager.ShowUI("UITimeOut", (System.Action)(() => second++));
        TestGame.Run("wait 2");
        Assert.Equal((0, 0), (first, second));
        TestGame.Run("wait 1.1");
        Assert.Equal((0, 1), (first, second));
    }

    [Fact]
    public void OutOfMovesAtAFullTowerTheLevelIsWonWithNoOffer()
    {
        TestGame.Start();
        TestGame.Play();
        // Three moves: two shots, then the last one set up below.
        APP.GameData.SetCurTotalMoves(3);
        for (int shot = 0; shot < 2; shot++) TestGame.Shoot(TestGame.Aim());
        // The last ball lands between two progress checks: the next one sees the level won and no time-out.
        CylinderItem last = TestGame.Aim();
        var checks = new Listener();
        APP.EventManager.AddEventListener(EventCode.UPDATE_LEVEL_PERCENT, checks);
        while (checks.got.Count == 0) TestGame.Run("wait 0.02");
        TestGame.Run("tap " + last.name);
        bool timeOut = false;
        // Polls for two seconds so that a time-out screen shown only briefly is still caught.
        for (int i = 0; i < 20; i++) timeOut |= TestGame.Run("wait 0.1", "screen").Contains("UITimeOut");
        Assert.False(timeOut);
        Assert.Equal(0, APP.GameData.GetCurTotalMoves());
        string end = TestGame.Run("wait 1", "screen");
        Assert.Contains("UILevelSuccess:", end);
        Assert.DoesNotContain("UIExtraMoves", TestGame.Run("wait 4", "screen"));
        Assert.Empty(TestGame.Logged("3more"));
        // The next level's index, 1, is now the current level.
        Assert.Equal(1, APP.GameData.GetCurGameLevel());
    }
}
