using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;

public class GameService : ServiceBase<GameService>, com.meet.admanager.android.IAdCallback
{
    public bool isInitGuideInfo;    //是否触发引导
    bool isPauseGame; //暂停游戏，时间缩放为0
    Transform cameraTrans;  //相机对象
    Image imgFinger;    //引导手指对象
    List<Vector3> cameraWayPoints = new List<Vector3>();    //引导路线
    List<Vector3> cameraWayPointsBack = new List<Vector3>();
    CylinderItem targetItem;    //引导目标对象
    const float rotateSpeed = 0.1f;  
    const float SCALE = 1.5f;   //手指放大的倍数
    bool isNeedShowText;    //显示手指文本
    float curCheckTime;
    public override void Initizlize()
    {
        cameraTrans = Camera.main.transform;
        isPauseGame = false;
        com.meet.admanager.android.AdManager.addLoadListener(this);
    }

    void Update ()
    {
        if (isPauseGame)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// 设置游戏暂停
    /// </summary>
    /// <param name="pause">If set to <c>true</c> pause.</param>
    public void SetGamePause(bool pause)
    {
        LogUtils.Net.Log(pause ? "Pause" : "Resume");
        isPauseGame = pause;
    }

    public bool GetGamePause()
    {
        return isPauseGame;
    }

    /// <summary>
    /// 初始化引导
    /// </summary>
    public void InitGuide ()
    {
        this.isInitGuideInfo = true;
        InitCameraWayPoints();
        CylinderItem[] items = APP.MapService.cylinederGroup.GetComponentsInChildren<CylinderItem>();
        targetItem = items[27];
        if (!targetItem.curColorID.Equals(APP.GameData.GetCurBulletColor()))
        {
            targetItem = items[26];
        }

        Sprite sp = Resources.Load<Sprite>("Sprites/imgFinger");
        GameObject canvas = GameObject.Find("Canvas");
        GameObject imgGo = new GameObject("ImgFinger");

        imgGo.AddComponent<Image>();
        imgFinger = imgGo.GetComponent<Image>();
        imgFinger.rectTransform.pivot = new Vector2(0,0);
        imgFinger.sprite = sp;
        imgFinger.transform.localScale *= SCALE;
        imgGo.transform.SetParent(canvas.transform);

        SetGuideImagePos(imgFinger);

        ShowGuide();
    }

    public void HideGuide()
    {
        if (!this.isInitGuideInfo)
            return;
        
        DOTween.Kill(gameObject);
        imgFinger.gameObject.SetActive(false);
    }

    void ShowGuide ()
    {
        if (!this.isInitGuideInfo)
            return;

        Sequence seq = DOTween.Sequence();
            seq.Append(cameraTrans.DOPath(cameraWayPoints.ToArray(), 3, PathType.CatmullRom, PathMode.Full3D, 10, Color.red))
            .AppendInterval(1)
            .Append(cameraTrans.DOPath(cameraWayPointsBack.ToArray(), 3, PathType.CatmullRom, PathMode.Full3D, 10, Color.red))
            .AppendInterval(1)
            .SetUpdate(true)
            .SetTarget(gameObject)
            .OnUpdate(delegate {
                cameraTrans.LookAt(new Vector3(0, cameraTrans.position.y, 0));
                SetGuideImagePos(imgFinger);
            })
            .SetLoops(-1);
    }

    void SetGuideImagePos(Image img)
    {
        img.transform.position = Camera.main.WorldToScreenPoint(targetItem.transform.position);
    }

    /// <summary>
    /// 初始化引导路径
    /// </summary>
    void InitCameraWayPoints()
    {
        int rowLimit = APP.MapService.GetTopRow();
        this.cameraWayPoints.Clear();
        this.cameraWayPointsBack.Clear();
        float ditance = APP.CameraService.distance;

        const float initOffset = 2.6f; //第一行到0点的高度+下一行和第一行的高度 = 1.4 + 1.2
        const float rowOffset = 1.2f; //每行高度

        APP.GameData.CurTotalHeight = initOffset + rowLimit * this.cameraTrans.localScale.y * rowOffset;

        //Rotate around the center
        float angle;
        for (int i = 0; i < 20; i++)
        {
            angle = 2 * i - 90f;
            float nx = ditance * Mathf.Cos(angle * Mathf.Deg2Rad);
            float ny = cameraTrans.position.y;
            float nz = ditance * Mathf.Sin(angle * Mathf.Deg2Rad);

            cameraWayPoints.Add(new Vector3(nx, ny, nz));
            cameraWayPointsBack.Add(new Vector3(nx, ny, nz));
        }

        cameraTrans.position = cameraWayPoints[0];
        cameraWayPointsBack.Reverse();
    }

    /// <summary>
    /// 每帧检查关卡进度
    /// </summary>
    public void CheckLevelProgress ()
    {
        Tuple<int,int> vaildCount = APP.MapService.GetVaildCylinderCount();
        bool isNoMoves = APP.GameData.GetCurTotalMoves().Equals(0);
        float percent = vaildCount.Item1 / (vaildCount.Item2 - 20f);
        APP.GameData.SetCurLevelPercent(percent);
        bool isLevelSuccess = APP.GameData.GetCurLevelPercent() >= 1;
        APP.EventManager.DispatchEvent(EventCode.UPDATE_LEVEL_PERCENT, null);

        if (isNoMoves && !isLevelSuccess && this.curCheckTime <= 0 && !APP.UIManager.GetIsShowing("UITimeOut"))
        {
            StartCoroutine(CheckLevelCrossOnEnd());
            
            Action callBack = OnTimeOut;
            APP.UIManager.ShowUI("UITimeOut", callBack);
            return;
        }

        if ((isNoMoves || isLevelSuccess) && !APP.UIManager.GetIsShowing("UITimeOut") && !APP.UIManager.GetIsShowing("UIExtraMoves"))
        {
            curCheckTime = 0;
        }

        if (isLevelSuccess)
        {
            APP.GameData.SetGamePhase(GAME_PHASE.ON_END);
            return;
        }
    }

    IEnumerator CheckLevelCrossOnEnd()
    {
        curCheckTime += 0.5f;
        Tuple<int, int> vaildCount = APP.MapService.GetVaildCylinderCount();
        float percent = vaildCount.Item1 / (vaildCount.Item2 - 20f);

        if (percent >= 1)
        {
            APP.GameData.SetCurLevelPercent(percent);
        }

        yield return new WaitForSeconds(0.5f);
    }

    //过关超时回调
    private void OnTimeOut()
    {
        StopCoroutine(CheckLevelCrossOnEnd());
        LogUtils.Res.Log("OnTimeOut");
        bool isNoMoves = APP.GameData.GetCurTotalMoves().Equals(0);
        bool isLevelSuccess = APP.GameData.GetCurLevelPercent() >= 1;
        bool isLoadFacebookCondition = false;

#if UNITY_ANDROID
        isLoadFacebookCondition = true;
#endif

        if (isNoMoves || isLevelSuccess)
        {
            if (!APP.UIManager.GetIsShowing("UIExtraMoves") && isLoadFacebookCondition)
            {
                Action extraCallBack = delegate
                {
                    AndroidJavaObject adWrapper = com.meet.admanager.android.AdManager.getAdWrapper();
                    if (adWrapper != null && com.meet.admanager.android.AdManager.canShow(adWrapper))
                    {
                        com.meet.admanager.android.AdManager.showRewarded(adWrapper);
                    }
                    else
                    {
                        APP.UIManager.ShowUI("UIMessageTips", "The video is not ready, please retry later.", MSG_ANIM_TYPE.FADE_OUT);
                    }

                    APP.BILogService.AdsExtraMovesClick();
                };

                Action cancelCallBack = CancelCallBack;
                APP.UIManager.ShowUI("UIExtraMoves", extraCallBack, cancelCallBack);
            }
            else
            {
                CancelCallBack();
            }
        }

        APP.UIManager.HideUI("UITimeOut", false);
    }

    private void CancelCallBack()
    {
        APP.GameData.SetGamePhase(GAME_PHASE.ON_END);
    }

    public void onAdStart(AndroidJavaObject adWrapper, string placementId)
    {
        Debug.Log("Unity Log ==>  [android] ads is start");
    }

    public void onAdLoaded(AndroidJavaObject adWrapper, string placementId)
    {
        Debug.Log("Unity Log ==>  [android] ads is Loaded");
    }

    public void onAdClose(AndroidJavaObject adWrapper, string placementId)
    {
        Debug.Log("Unity Log ==>  [android] ads is Closeed");
    }

    public void onAdRewarded(AndroidJavaObject adWrapper, string placementId)
    {
        APP.UIManager.HideUI("UIExtraMoves", false);
        APP.FaceBookAdsService.AddExtraMoves();
        Debug.Log("Unity Log ==>  [android] ads is Closeed");
    }

    public void onAdError(AndroidJavaObject adWrapper, AndroidJavaObject placementId, string message)
    {
        Debug.Log("Unity Log ==>  [android] ads is Error: "+message);
    }
}
