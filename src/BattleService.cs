/*
 * Drives level flow in response to events: Initizlize subscribes to five event IDs, and OnHandler
 * routes each one to its handler. A level change sets the move budget, may show an offer, and
 * loads the level data into the scene's GameMap. The success and failure handlers show result UI,
 * log analytics and update stored progress. Failure also vibrates, while success plays a particle
 * effect. The GameMap reference is looked up once and reused.
 */
using UnityEngine;
using XX;

// 对战相关
public class BattleService : ServiceBase<BattleService>, IEventHandler
{
    /// <summary>
    /// Found on the "GameMain" object at the first level change, then reused by later changes.
    /// </summary>
    GameMap gameMap;
    public override void Initizlize()
    {
        APP.EventManager.AddEventListener(EventID.OPEN_LVLFAILED_UI, this);
        APP.EventManager.AddEventListener(EventID.OPEN_LVLSUCESS_UI, this);
        APP.EventManager.AddEventListener(EventID.GAMEPLAY_ONE_BALL_LEFT, this);
        APP.EventManager.AddEventListener(EventID.GAME_CHANGE_LEVEL, this);
        APP.EventManager.AddEventListener(EventID.GAME_CLEAR_LEVEL_DATA, this);
    }

    public override void Dispose()
    {
        APP.EventManager.RemoveEventListener(EventID.OPEN_LVLFAILED_UI);
        APP.EventManager.RemoveEventListener(EventID.OPEN_LVLSUCESS_UI);
        APP.EventManager.RemoveEventListener(EventID.GAMEPLAY_ONE_BALL_LEFT);
        APP.EventManager.RemoveEventListener(EventID.GAME_CHANGE_LEVEL);
        APP.EventManager.RemoveEventListener(EventID.GAME_CLEAR_LEVEL_DATA);
    }

    public void OnHandler(int eventCode,object data)
    {
        switch (eventCode)
        {
            case EventID.GAME_CHANGE_LEVEL:
                // The payload is unboxed as bool, so this event must carry a boolean; null or any
                // other type throws here.
                ChangeLevel((bool)data);
                break;
            case EventID.GAME_CLEAR_LEVEL_DATA:
                OnClearLevelData();
                break;
            case EventID.OPEN_LVLFAILED_UI:
                OnLevelFailedCallBack();
                break;
            case EventID.OPEN_LVLSUCESS_UI:
                OnLevelSuccessCallBack();
                break;
            case EventID.GAMEPLAY_ONE_BALL_LEFT:
                OnOneBallLeftCallBack();
                break;
        }       
    }

    void ChangeLevel(bool isComplete)
    {        
        int curLevel = APP.GameData.GetCurGameLevel();

        // Shows the offer on every tenth level counting from one: a curLevel of 9 gives 10 % 10 ==
        // 0, and so does 19. It is skipped once an in-app purchase is recorded.
        if((curLevel + 1) % 10 == 0 && !APP.GameData.GetIsPurchaseInApp())
        {
            APP.UIManager.ShowUI("UIExclusiveOffer");
            APP.BILogService.UISalesShow();
        }

        // The step budget and the layout both come from LevelDataManager, which clamps the index
        // to the last configured level, so levels past the end of the config replay the last
        // entry.
        APP.GameData.SetCurTotalMoves(APP.LevelDataManager.GetLevelStep(curLevel));
        LevelData data = APP.LevelDataManager.GetLevelData(curLevel);
        if (gameMap == null)
        {
            gameMap = GameObject.Find("GameMain").GetComponent<GameMap>();
        }
        gameMap.Load(data);
        // Dispatched after Load so that the map is already populated when the ready animation
        // starts.
        APP.EventManager.DispatchEvent(EventID.PLAY_READY_ANIM, null);

        APP.RankingService.ReportScore();
    }

    void OnLevelFailedCallBack()
    {                
        APP.UIManager.ShowUI("UIMainBtns");
        APP.UIManager.ShowUI("UILevelFailed");
        APP.UIManager.HideUI("UITimeOut",false);         
        APP.UIManager.SetUIIndex("UILevelFailed", 0);
        // Stores the current progress percent as the failure percent; the success path resets it
        // to 0.
        APP.GameData.SetLevelFailedPercent(APP.GameData.GetCurLevelPercent());        
        APP.EventManager.DispatchEvent(EventID.MOBLIE_VIBRATE, MOBLIE_VIBRATE_TYPE.FAILED);
        APP.BILogService.LevelFailed();
    }

    void OnLevelSuccessCallBack()
    {        
        APP.UIManager.ShowUI("UILevelSuccess");
        APP.UIManager.ShowUI("UIMainBtns");
        APP.UIManager.HideUI("UITimeOut", false);      
        APP.UIManager.SetUIIndex("UILevelSuccess",0);        
        // Logged before the level increment below, so the analytics event carries the level that
        // was just cleared.
        APP.BILogService.LevelSuccess();        
        PlayParticleAnimWhenSucess();
        // Advances the stored level after the UI and logging steps; the next GAME_CHANGE_LEVEL
        // event loads this new level.
        APP.GameData.SetCurGameLevel(APP.GameData.GetCurGameLevel() + 1);        
        APP.GameData.SetLevelFailedPercent(0.0f);
    }

    void OnClearLevelData()
    {
        APP.GameData.SetCurLevelPercent(0.0f);
    }

    void OnOneBallLeftCallBack()
    {
        APP.UIManager.ShowUI("UIMessageTips", new object[]{ "one ball left", MSG_ANIM_TYPE.FLOW});
    }

    public void PlayParticleAnimWhenSucess()
    {
        ParticleSystem partSuccess = APP.ResourceManager.VictoryParticle_Pool.Create();
        ParticleSystem.MainModule main = partSuccess.main;
        // With the Destroy stop action, the effect's GameObject destroys itself when it finishes
        // playing instead of going back to the pool.
        main.stopAction = ParticleSystemStopAction.Destroy;
        partSuccess.transform.position = new Vector3(0, 2.6f, 0);
        partSuccess.transform.localScale *= 4;
        partSuccess.Play();
    }

}
