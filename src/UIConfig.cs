/*
 * Screen-name constants passed to UIManager as uiType keys. Each value must match a UIClassName
 * entry in the JSON loaded into the path table; otherwise GetUIByType finds no path and returns
 * null.
 */
using UnityEngine;
/// <summary>
/// UI 配置type  与 JsonConfig 目录下的 UIConfig JSON 同步
/// </summary>
public class UIConfig
{
	public const string UI_EXCLUSIVE_OFFER = "UIExclusiveOffer"; 
	public const string UI_MAIN_BTNS = "UIMainBtns"; 
	
    public const string UI_GAME_PROGRESS = "UIGameProgress"; 
    public const string UI_GAME_START = "UIGameStart"; 
    public const string UI_LEVEL_SUCCESS = "UILevelSuccess"; 
    public const string UI_TIME_OUT = "UITimeOut"; 
    public const string UI_LEVEL_FAILED = "UILevelFailed"; 

	
    public const string UI_EXTRA_MOVES = "UIExtraMoves"; 
    public const string UI_MSG_TIPS = "UIMessageTips"; 
    public const string UI_MSG_BOX = "UIMessageBox"; 
    public const string UI_WAITING = "UIWaiting"; 
    public const string UI_FPS = "UIFPS"; 

	
}
