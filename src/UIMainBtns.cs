/*
 * Runs the main-screen button bar. Toggling the settings button rotates it 90 degrees and either
 * fans five buttons out from its position to their layout positions or folds them back. The other
 * buttons toggle the vibration and colour-blindness settings in GameData and swap their sprites,
 * start a purchase, restore purchases, show the rank list or open a fixed web page. Layout
 * positions are captured in OnInit, and each show collapses the buttons and hides the no-ads
 * button once a purchase is recorded.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIMainBtns : UIBase
{
    public Button btnSetting;

    public Button btnNoAds;
    
    public Button btnMobileShake;
   
    public Button btnBlindness;
    
    public Button btnRankList;
    
    public Button btnIAP;

    public Button btnGameInfo;
    
    /// <summary>
    /// 设置按钮的最开始坐标，拨动时每次都以此坐标为基础
    /// </summary>
    public Vector3 btnSettingPos;
    
    /// <summary>
    /// Fan-out targets are read from the scene layout in OnInit, before ResetUI moves every button
    /// onto the settings button.
    /// </summary>
    private Vector3 btnMobileShakeTarget;
    
    private Vector3 btnBlindnessModeTarget;
    
    private Vector3 btnRankListTarget;
    
    private Vector3 btnIAPTRarget;

    private Vector3 btnGameInfoTarget;
    
    Vector3 btnSettingInitRotate = new Vector3(0, 0, 0);
    Vector3 btnSettingTargetRotate = new Vector3(0, 0, -90);

    //设置按钮的开关
    private bool isOpen;

    private const string gameInfoURL = "http://www.privacy-policy.example/knockblocks/static/privacy_policy_en.html";  

    public override void OnInit()
    {
        isOpen = false;
        // The blindness and rank buttons stay hidden, but they are still moved with the others on
        // every toggle.
        btnBlindness.gameObject.SetActive(false);
        btnRankList.gameObject.SetActive(false);

        btnMobileShakeTarget = btnMobileShake.transform.position;
        btnBlindnessModeTarget = btnBlindness.transform.position;
        btnRankListTarget = btnRankList.transform.position;
        btnIAPTRarget = btnIAP.transform.position;
        btnGameInfoTarget = btnGameInfo.transform.position;
        btnSettingPos = btnSetting.transform.position;
    }

    public override void OnShow(params object[] prama)
    {
        APP.UIManager.SetUIToTop("UIMainBtns");
        // Sprites are loaded by path from a Resources folder. The shake sprite shows on only when
        // haptics are supported and the setting is enabled.
        string fileName = IsSupportShake() ? "Sprites/imgBtnShakeOn" : "Sprites/imgBtnShakeOff";
        btnMobileShake.image.sprite = Resources.Load<Sprite>(fileName);
        fileName = APP.GameData.GetIsOpenBlindnessMode() ? "Sprites/imgBtnBlindnessOn" : "Sprites/imgBtnBlindnessOff";
        btnBlindness.image.sprite = Resources.Load<Sprite>(fileName);
        // Buttons are collapsed on every show and the menu is reset to closed, so the next click opens.
        ResetUI();
    }

    public override void OnResume()
    {
        // Only the settings button's rotation is reset here; isOpen and the button positions are
        // left as they are.
        btnSetting.transform.DORotate(btnSettingInitRotate, 0.3f);
    }

    public void OnBtnSettingClick()
    {
        if (isOpen)
        {
            btnSetting.transform.DORotate(btnSettingInitRotate, 0.3f);
           btnMobileShake.transform.DOMove(btnSettingPos, 0.3f);
           btnBlindness.transform.DOMove(btnSettingPos, 0.3f);
           btnRankList.transform.DOMove(btnSettingPos, 0.3f);
           btnIAP.transform.DOMove(btnSettingPos,0.3f);
           btnGameInfo.transform.DOMove(btnSettingPos,0.3f);            
        }
        else
        {
            btnSetting.transform.DORotate(btnSettingTargetRotate, 0.3f);

            // Unfolding uses OutBack, so the buttons overshoot their targets slightly, while
            // folding uses the default ease.
            btnMobileShake.transform.DOMove(btnMobileShakeTarget, 0.3f).SetEase(Ease.OutBack);
            btnBlindness.transform.DOMove(btnBlindnessModeTarget, 0.3f).SetEase(Ease.OutBack);
            btnRankList.transform.DOMove(btnRankListTarget, 0.3f).SetEase(Ease.OutBack);
            btnIAP.transform.DOMove(btnIAPTRarget,0.3f).SetEase(Ease.OutBack);
            btnGameInfo.transform.DOMove(btnGameInfoTarget,0.3f).SetEase(Ease.OutBack);
        }

        isOpen = !isOpen;
    }

    public void OnBtnNoAdsClick()
    {
        APP.BILogService.UIBtnNoAdsClick();
        // Pay is called with 0 here, while the exclusive offer uses 1.
        APP.PlatformService.Pay(0);
    }


    public void OnBtnMobileShakeClick()
    {
        // Without haptics support the tap does nothing, and OnShow shows the off sprite because
        // IsSupportShake is false.
        if (!VibrationManager.HapticsSupported())
        {
            return;
        }
        bool isOpen = APP.GameData.GetIsOpenMobileShake();
        APP.GameData.SetIsOpenMobileShake(!isOpen);
        // isOpen holds the value from before the toggle, so a setting that was on now shows the
        // off sprite.
        string fileName = isOpen ? "Sprites/imgBtnShakeOff" : "Sprites/imgBtnShakeOn";
        btnMobileShake.image.sprite = Resources.Load<Sprite>(fileName);

    }

    public void OnBtnBlindnessModeClick()
    {
        bool isOpen = APP.GameData.GetIsOpenBlindnessMode();
        APP.GameData.SetIsOpenBlindnessMode(!isOpen);
        string fileName = isOpen ? "Sprites/imgBtnBlindnessOff" : "Sprites/imgBtnBlindnessOn";
        btnBlindness.image.sprite = Resources.Load<Sprite>(fileName);
    }

    public void OnBtnRankListClick()
    {
        APP.RankingService.ShowRankList();
    }

    public void OnBtnIAPClick()
    {        
        APP.PlatformService.Restore();
    }

    public void OnBtnGameInfoClick()
    {
        Application.OpenURL(gameInfoURL);
    }
    
    public override void OnHandler(int eventCode, object data)
    {
        
    }

    public override void OnPause()
    {
        
    }

    private void OnCloseMessageBox()
    {
    }

    public override void OnHide(bool isDestory = false)
    {
        gameObject.SetActive(false);
    }

    private void ResetUI()
    {
        isOpen = false;
        // The angle is set directly rather than tweened, so every show starts unrotated.
        btnSetting.transform.eulerAngles = btnSettingInitRotate;
        // The no-ads button is hidden once GetIsPurchaseInApp reports a purchase.
        btnNoAds.gameObject.SetActive(!APP.GameData.GetIsPurchaseInApp());
        btnMobileShake.transform.position = btnSettingPos;
        btnIAP.transform.position = btnSettingPos;
        btnRankList.transform.position = btnSettingPos;
        btnBlindness.transform.position = btnSettingPos;
        btnGameInfo.transform.position = btnSettingPos;
    }

    private bool IsSupportShake()
    {
        return VibrationManager.HapticsSupported() && APP.GameData.GetIsOpenMobileShake();
    }
}
