/*
 * Checks the settings menu and what it switches. It covers how the option buttons fan out, the
 * shake toggle and which game events still reach the haptics, the vibration throttle of a fifth of
 * a second, the quit confirmation on Escape, and a message box asked for twice. It also checks
 * that log lines carry module tags and that the level, purchase, shake and colour-blind settings
 * survive a restart that keeps saved data.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class SettingsTests
{
    /// <summary>
    /// Looks the panel up on each use, because each Start loads the scene again.
    /// </summary>
    static UIMainBtns Buttons => (UIMainBtns)APP.UIManager.GetUIByType("UIMainBtns");

    [Fact]
    public void TheSettingsButtonFansOutItsOptionsThatSwitchShakeAndOpenTheGameInfo()
    {
        TestGame.Start();
        TestGame.Run("wait 2", "click btnSetting", "wait 0.5");
        // Half a second after opening, the options sit at fixed points 300 apart in height: shake
        // at 1650 and info at 1350.
        Assert.Equal(new Vector3(100, 1650, 0), Buttons.btnMobileShake.transform.position);
        Assert.Equal(new Vector3(100, 1350, 0), Buttons.btnGameInfo.transform.position);
        TestGame.Run("click btnMobileShake");
        // Shake starts on, so one click turns it off and swaps the sprite.
        Assert.False(APP.GameData.GetIsOpenMobileShake());
        Assert.Equal("imgBtnShakeOff", Buttons.btnMobileShake.image.sprite.name);
        // The game info button opens an external page through Application.OpenURL.
        Assert.Contains("Application.OpenURL: http://www.privacy-policy.example/knockblocks/static/privacy_policy_en.html", TestGame.Run("click btnGameInfo"));
        Assert.False(Buttons.btnBlindness.gameObject.activeSelf);
        Assert.False(Buttons.btnRankList.gameObject.activeSelf);
        TestGame.Run("click btnSetting", "wait 0.5");
        // A second click on the settings button folds the options back to btnSettingPos.
        Assert.Equal(Buttons.btnSettingPos, Buttons.btnMobileShake.transform.position);
    }

    [Fact]
    public void LocksUnlocksHitsAndBouncesReachTheHapticsOnlyWhileShakeIsOn()
    {
        TestGame.Start(saved: () => PlayerPrefs.SetInt(Constants.SDKEY_GAME_LEVEL_RECORD, 1));
        TestGame.Play();
        // Play has already produced a MediumImpact before any shot, and a bounce off a wrong
        // colour then plays HeavyImpact.
        Assert.Contains("MediumImpact", VibrationManager.Played);
        TestGame.Shoot(TestGame.Aim(false));
        Assert.Equal("HeavyImpact", VibrationManager.Played.Last());
        // A fresh start on cleared data with the same record turns shake back on, so it is
        // switched off again before play. After that, neither a bounce nor a matching hit reaches
        // the haptics.
        TestGame.Start(saved: () => PlayerPrefs.SetInt(Constants.SDKEY_GAME_LEVEL_RECORD, 1));
        TestGame.Run("wait 2", "click btnSetting", "wait 0.5", "click btnMobileShake");
        TestGame.Play();
        TestGame.Shoot(TestGame.Aim(false));
        TestGame.Shoot(TestGame.Aim(true));
        Assert.Empty(VibrationManager.Played);
    }

    [Fact]
    public void AVibrationWithinFifthOfASecondOfTheLastIsDropped()
    {
        TestGame.Start();
        TestGame.Run("wait 1");
        // BOUNCE plays at 0 s. FAILED at 0.15 s is less than 0.2 s after it and is dropped. LOCK
        // at 0.25 s still plays, so the gap is measured from the last vibration that actually
        // played.
        APP.EventManager.DispatchEvent(EventID.MOBLIE_VIBRATE, MOBLIE_VIBRATE_TYPE.BOUNCE);
        TestGame.Run("wait 0.15");
        APP.EventManager.DispatchEvent(EventID.MOBLIE_VIBRATE, MOBLIE_VIBRATE_TYPE.FAILED);
        TestGame.Run("wait 0.1");
        APP.EventManager.DispatchEvent(EventID.MOBLIE_VIBRATE, MOBLIE_VIBRATE_TYPE.LOCK);
        Assert.Equal(new[] { "HeavyImpact", "LightImpact" }, VibrationManager.Played);
    }

    [Fact]
    public void EscapeAsksBeforeQuitting()
    {
        TestGame.Start();
        string asked = TestGame.Run("wait 2", "key Escape", "screen");
        // Escape opens a confirm box. Cancel closes it without quitting, and Confirm sets
        // Application.isQuitting.
        Assert.Contains("UIMessageBox: [imgBgMask] txtContent \"are you sure quit?\" [btnConfirm] [btnCancel]", asked);
        Assert.DoesNotContain("UIMessageBox", TestGame.Run("click btnCancel", "wait 1", "screen"));
        Assert.False(Application.isQuitting);
        TestGame.Run("key Escape", "click btnConfirm");
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void ABoxAskedTwiceOverTheOpenSettingsClosesOnceAndResumesThem()
    {
        TestGame.Start();
        TestGame.Play();
        // Takes up to four shots and stops early once the phase reaches ON_END.
        for (int shot = 0; shot < 4 && !APP.GameData.IsGamePhase(GAME_PHASE.ON_END); shot++) TestGame.Shoot(TestGame.Aim());
        TestGame.Run("wait 0.5", "click btnSetting", "wait 0.5");
        // While the settings menu is open, the settings button stays turned.
        Assert.NotEqual(0, Buttons.btnSetting.transform.eulerAngles.z);
        // Escape twice asks for the quit box twice, yet a single cancel must close it and turn the
        // button back to 0 degrees.
        string closed = TestGame.Run("key Escape", "key Escape", "click btnCancel", "wait 1", "screen");
        Assert.DoesNotContain("UIMessageBox", closed);
        Assert.Equal(0, Buttons.btnSetting.transform.eulerAngles.z, 2);
    }

    [Fact]
    public void LogLinesAreTaggedWithTheirModule()
    {
        TestGame.Start();
        TestGame.Play();
        // Lines from the resource module carry a green [RES] tag in rich-text colour markup.
        Assert.Contains("<color=#008000>[RES]</color> OnTimeOut", TestGame.RunOut());
    }

    [Fact]
    public void ASecondStartGoesOnWithTheSavedLevelSettingsAndPurchase()
    {
        TestGame.Start();
        UnityPurchasing.SetApprovedForTest(true);
        TestGame.Run("wait 2", "click btnNoAds", "wait 1", "click btnSetting", "wait 0.5", "click btnMobileShake");
        // Colour-blind mode and level index 2 are set directly, and the restart must read them
        // back, showing level 3.
        APP.GameData.SetIsOpenBlindnessMode(true);
        APP.GameData.SetCurGameLevel(2);
        TestGame.Start(keepSaved: true);
        string shown = TestGame.Run("wait 2", "screen");
        Assert.Contains("txtCurLevelNum \"3\"", shown);
        Assert.DoesNotContain("[btnNoAds]", shown);
        Assert.Equal("imgBtnShakeOff", Buttons.btnMobileShake.image.sprite.name);
        Assert.Equal("imgBtnBlindnessOn", Buttons.btnBlindness.image.sprite.name);
        // With shake saved as off, nine seconds of play produce no vibration.
        TestGame.Run("click imgMainBg", "wait 9");
        Assert.Empty(VibrationManager.Played);
    }
}
