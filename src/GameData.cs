/*
 * Keeps the current run's phase, move count, level progress, bullet colour and two flags in fields
 * that Initialize sets back to their start values. The level record, purchase, shake and blindness
 * settings, failed percent and device id are not cached: every get and set goes straight to
 * StorageManager. Changing the phase also dispatches the GAME_PHASE event with the new phase as
 * its data, so listeners learn of it through EventManager instead of polling. Until Initialize
 * runs, a fresh GameData has isLastBulletDestory false and an all-zero bullet colour.
 */
using UnityEngine;

/// <summary>
/// The game's state: the level, purchase and settings are saved through StorageManager, the rest lives for
/// one run.
/// </summary>
public class GameData
{
    private GAME_PHASE gamePhase;
    private int curTotalMoves;
    private float curLevelPercent;
    private Color curBulletColor;
    private bool isLastBulletDestory;
    private bool isNeedShowGuide;

    public float CurTotalHeight { get; set; }

    public void Initialize()
    {
        gamePhase = GAME_PHASE.NONE;
        curTotalMoves = 0;
        curLevelPercent = 0;
        curBulletColor = Color.white;
        isLastBulletDestory = true;
        isNeedShowGuide = true;
        CurTotalHeight = 0;
    }

    public GAME_PHASE GetGamePhase()
    {
        return gamePhase;
    }

    public bool IsGamePhase(GAME_PHASE phase)
    {
        return gamePhase == phase;
    }

    public void SetGamePhase(GAME_PHASE phase)
    {
        // The field is set before the event goes out, so a listener that calls GetGamePhase
        // already sees the new phase.
        gamePhase = phase;
        APP.EventManager.DispatchEvent(EventID.GAME_PHASE, phase);
    }

    public int GetCurGameLevel()
    {
        // Falls back to 0 when no level has been saved.
        return APP.StorageManager.GetInt(Constants.SDKEY_GAME_LEVEL_RECORD);
    }

    public void SetCurGameLevel(int level)
    {
        APP.StorageManager.SetInt(Constants.SDKEY_GAME_LEVEL_RECORD, level);
    }

    public bool GetIsPurchaseInApp()
    {
        // Stored as 1 or 0; any other stored value reads as false.
        return APP.StorageManager.GetInt(Constants.SDKEY_IS_PURCHASE_IN_APP) == 1;
    }

    public void SetIsPurchaseInApp(bool isPurchase)
    {
        APP.StorageManager.SetInt(Constants.SDKEY_IS_PURCHASE_IN_APP, isPurchase ? 1 : 0);
    }

    // 震动默认开启
    public bool GetIsOpenMobileShake()
    {
        return APP.StorageManager.GetInt(Constants.SDKEY_IS_OPEN_SHAKE, 1) == 1;
    }

    public void SetIsOpenMobileShake(bool isOpen)
    {
        APP.StorageManager.SetInt(Constants.SDKEY_IS_OPEN_SHAKE, isOpen ? 1 : 0);
    }

    public bool GetIsOpenBlindnessMode()
    {
        // Off unless 1 has been saved, unlike the shake setting.
        return APP.StorageManager.GetInt(Constants.SDKEY_IS_OPEN_BLINDNESS) == 1;
    }

    public void SetIsOpenBlindnessMode(bool isOpen)
    {
        APP.StorageManager.SetInt(Constants.SDKEY_IS_OPEN_BLINDNESS, isOpen ? 1 : 0);
    }

    public float GetLevelFailedPercent()
    {
        return APP.StorageManager.GetFloat(Constants.SDKEY_LEVEL_FAILD_PERCENT_RECORD);
    }

    public void SetLevelFailedPercent(float percent)
    {
        APP.StorageManager.SetFloat(Constants.SDKEY_LEVEL_FAILD_PERCENT_RECORD, percent);
    }

    public string GetDeviceID()
    {
        return APP.StorageManager.GetString(Constants.SDKEY_DEVICE_ID);
    }

    public int GetCurTotalMoves()
    {
        return curTotalMoves;
    }

    public void SetCurTotalMoves(int moves)
    {
        curTotalMoves = moves;
    }

    public float GetCurLevelPercent()
    {
        return curLevelPercent;
    }

    public void SetCurLevelPercent(float percent)
    {
        curLevelPercent = percent;
    }

    public Color GetCurBulletColor()
    {
        return curBulletColor;
    }

    public void SetCurBulletColor(Color color)
    {
        curBulletColor = color;
    }

    public bool GetLastBulletDestory()
    {
        return isLastBulletDestory;
    }

    public void SetLastBulletDestory(bool isDestory)
    {
        isLastBulletDestory = isDestory;
    }

    public bool GetNeedShowGuide()
    {
        return isNeedShowGuide;
    }

    public void CloseNeedShowGuide()
    {
        // One way: only Initialize turns the guide flag back on.
        isNeedShowGuide = false;
    }
}
