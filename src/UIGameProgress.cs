/*
 * Drives the level progress bar. On show it sets the level labels, and if the player has a
 * recorded failure on this same level, it also shows a second slider marking how far that attempt
 * got. UPDATE_LEVEL_PERCENT events tween the main slider and percent label to the value read from
 * GameData. UPDATE_PROGRESS_COLOR events recolour the bar, the label backgrounds and the
 * next-level number from the current bullet colour.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIGameProgress : UIBase
{
    public Image imgMainBg;
    public Image imgCurLevelBg;
    public Image imgNextLevelMainBg;
    public Image imgNextLevelSubBg;
    public Image imgHandleBg;
    public Image imgCurProgress;
    
    public Text txtCurProgress;
    public Text txtCurLevelNum;
    public Text txtNextLevelNum;
    public Text txtFailedProgress;

    public Slider mainSlider;
    public Slider failedSlider;
    
    /// <summary>
    /// True only when the current level is nonzero, a failed percent is stored and the current
    /// level equals the stored keyGameLevelRecord.
    /// </summary>
    private bool isFailedInThisLevel;
    private Color curColor;

    private const string YELLOW_COLOR = "#D7C358";
    public override void OnInit()
    {
        APP.EventManager.AddEventListener(EventCode.UPDATE_LEVEL_PERCENT, this);
        APP.EventManager.AddEventListener(EventCode.UPDATE_PROGRESS_COLOR, this);
        mainSlider.interactable = false;
        failedSlider.interactable = false;
    }

    public override void OnShow(params object[] prama)
    {        
        isFailedInThisLevel = false;

        if (!APP.GameData.GetCurGameLevel().Equals(0) && !APP.GameData.GetLevelFailedPercent().Equals(0))
        {
            isFailedInThisLevel = APP.GameData.GetCurGameLevel() == APP.StorageManager.GetInt("keyGameLevelRecord");
        }
        failedSlider.gameObject.SetActive(isFailedInThisLevel);
        
        if (isFailedInThisLevel)
        {
            float failedPercent = APP.GameData.GetLevelFailedPercent();    
            failedSlider.DOValue(failedPercent,0.5f);
            // The percent text truncates, so a failed percent of 0.456 gives 45%.
            txtFailedProgress.text = (int)(failedPercent * 100) + "%";
        }
        
        imgNextLevelSubBg.color = Color.white;
        curColor = APP.GameData.GetCurBulletColor();
        // Levels are zero-based in GameData, so level 0 shows 1 and 2.
        txtCurLevelNum.text = (APP.GameData.GetCurGameLevel()+1).ToString();
        txtNextLevelNum.text = (APP.GameData.GetCurGameLevel()+2).ToString();
        txtNextLevelNum.color = imgCurLevelBg.color;
    }

    public override void OnHandler(int eventCode, object data)
    {
        if (eventCode == EventCode.UPDATE_LEVEL_PERCENT)
        {            
            // The event data is ignored; the percent is read from GameData.
            UpdateGameProgress(APP.GameData.GetCurLevelPercent());
        }

        // UPDATE_PROGRESS_COLOR swaps the stored yellow for the darker YELLOW_COLOR, compared as "#RRGGBB"
        // text.
        if (eventCode == EventCode.UPDATE_PROGRESS_COLOR)//骨头与背景颜色过于接近
        {
            curColor = APP.GameData.GetCurBulletColor();
            string curColorHtml = ColorUtility.ToHtmlStringRGB(curColor);
            if (CommonFunction.GetColorNumberByColorID(COLOR_ID.YELLOW).Equals("#"+curColorHtml) && ColorUtility.TryParseHtmlString(YELLOW_COLOR,out Color newColor))
            {
                curColor = newColor;
            }
            UpdateUIColor(curColor);
        }
    }

    public override void OnHide(bool isDestory = false)
    {
        // Restores the next-level badge so the full-bar colouring does not carry into the next
        // show.
        imgNextLevelSubBg.color = Color.white;
        gameObject.SetActive(false);
    }

    //更新ui颜色
    private void UpdateUIColor(Color color)
    {
        imgMainBg.color = color;
        imgHandleBg.color = color;
        imgCurLevelBg.color = color;
        imgNextLevelMainBg.color = color;
        imgCurProgress.color = color;
        txtNextLevelNum.color = imgMainBg.color;
        // When the bar is full, the next-level badge takes the bar colour with white text after
        // 0.5s, the same time the slider tween takes.
        if (APP.GameData.GetCurLevelPercent() >= 1)
        {            
            Sequence seq = DOTween.Sequence();
            seq.AppendInterval(0.5f);
            seq.AppendCallback(() => {
                txtNextLevelNum.color = Color.white;
                imgNextLevelSubBg.color = imgMainBg.color;
            });
        }
    }
    
    //更新游戏ui
    private void UpdateGameProgress(float percent)
    {
        mainSlider.DOValue(percent, 0.5f);
        // DOText types the new percent string in over 0.5s, alongside the slider tween.
        txtCurProgress.DOText((int) (percent * 100) + "%", 0.5f);
    }
    
}
