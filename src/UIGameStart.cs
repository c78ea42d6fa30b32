/*
 * Runs the start screen. A full-screen image either fades straight to transparent or, when shown
 * with false, fades to opaque and then back to transparent. At the fade points AnimationCallBack
 * does one of two things: in the opaque case it shows an interstitial ad and the progress UI, and
 * in the transparent case it dispatches GAME_CHANGE_LEVEL, resets the main camera and unlocks
 * clicks. Once unlocked, OnBGClick sets the game phase to ON_START and hides this screen and both
 * result screens.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIGameStart : UIBase
{
    public Image imgMainBg;

    public Text txtStartTips;

    private bool isFadeToTransparency;

    private bool isLockClick;

    public override void OnInit()
    {        
        imgMainBg.color = Color.white;
    }

    public override void OnShow(params object[] prama)
    {
        if (prama.Length >= 1)
        {
            isFadeToTransparency = (bool) prama[0];
        }

        ResetData();
        DoTextAnimation();
        // The alpha also serves as the callback time: 0 fires at the start, and 1 fires at the end
        // of the first 1s fade.
        float alpha = isFadeToTransparency ? 0 : 1;
        Sequence seqShow = DOTween.Sequence();
        seqShow.SetTarget(gameObject);
        seqShow.Append(imgMainBg.DOFade(alpha, 1f));
        seqShow.InsertCallback(alpha, () =>
        {            
            AnimationCallBack();
        });
        if (!isFadeToTransparency)
        {
            seqShow.Append(imgMainBg.DOFade(0, 1f));
            // This callback also sits at 1s, so the opaque path ends with the transparent-path
            // steps: tip text, level change and camera reset.
            seqShow.InsertCallback(1,() =>
            {
                isFadeToTransparency = true;
                DoTextAnimation();
                AnimationCallBack();
            });
        }
    }

    public override void OnHide(bool isDestory = false)
    {
        txtStartTips.transform.localRotation = Quaternion.Euler(0, 0, 0);
        gameObject.SetActive(false);
    }

    public override void OnHandler(int eventCode, object data)
    {
        
    }

    private void OnBGClick()
    {
        if (isLockClick)
        {
            return;
        }
        APP.GameData.SetGamePhase(GAME_PHASE.ON_START);
        APP.UIManager.HideUI("UIGameStart");
        APP.UIManager.HideUI("UILevelSuccess");
        APP.UIManager.HideUI("UILevelFailed");
    }

    private void ResetData()
    {
        // Kills the tweens tagged with this gameObject, which both the show sequence and the tip
        // wobble set, so a re-show does not stack them.
        DOTween.Kill(gameObject,false);
        isLockClick = true;
        txtStartTips.transform.localRotation = Quaternion.Euler(0, 0, 0);
    }
    
    private void DoTextAnimation()
    {
        txtStartTips.gameObject.SetActive(isFadeToTransparency);
        if (isFadeToTransparency)
        {
            txtStartTips.transform.DOPunchRotation(Vector3.forward * 10, 3f, 4, 0).SetLoops(10).SetTarget(gameObject);
        }
    }

    private void AnimationCallBack()
    {
      APP.GameData.SetGamePhase(GAME_PHASE.NONE);
        if (isFadeToTransparency)
        {
            // Inside this branch the flag is true, so the event always carries false.
            APP.EventManager.DispatchEvent(EventID.GAME_CHANGE_LEVEL,!isFadeToTransparency);
            Transform cameraTrans = Camera.main.transform;
            cameraTrans.position = new Vector3(0, APP.CameraService.initCameraPosY, -APP.CameraService.distance);
            cameraTrans.LookAt(new Vector3(0,cameraTrans.position.y,0));
            isLockClick = false;
        }
        else
        {//游戏信息UI
            APP.FaceBookAdsService.ShowInterstitialAd();
            APP.UIManager.ShowUI("UIGameProgress");
        }
    }
    
}
