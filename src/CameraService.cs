/*
 * Moves the main camera. During play it follows the stack's total height. Touch input orbits it
 * around the central vertical axis. At level start and level success it flies along DOTween spiral
 * paths. Initizlize must run first, because it caches the camera transform and attaches the UI
 * raycast checker. The start flight writes GameData.CurTotalHeight and sets the ON_RUN phase when
 * it completes, which is what enables the height follow.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System;

public class CameraService : ServiceBase<CameraService>
{    
    public float eulerAngles_x; //角度变化值
    public float initCameraPosY = 5;    //相机初始高度
    public float distance = 20; //相机与中心点的距离

    List<Vector3> curLevelStartWayPoints = new List<Vector3>(); //本关初始路径
    List<Vector3> curLevelEndWayPoints = new List<Vector3>();   //本关过关路径

    /// <summary>
    /// At 9° steps, indices 0 to 40 make one full turn, from -90° to 270°.
    /// </summary>
    const int wayPointLimit = 41;   //路径点数量
    const float velOffset = 3.6f;   //moveY在总高度下的偏移量
    const float HEIGHT_MIN = 7.4f;
    const int levelStartAngle = 9;  //本关随时间递增角度，开始角度
    const int levelEndAngle = 5;    //本关递增角度，结束角度
    const float levelEndDistanceLimit = 40; //本关过关的最大半径
    const float levelEndHeightLimit = 30;   //本关过关最大高度
    const float offsetDistance = 0.3f;  
    Vector3 targetPosition;     //相机看向的目标位置
    Vector3 tempPosition = Vector3.zero;    //相机临时位置
    Transform cameraTrans;  //相机对象

    bool isMoveToTarget;    //是否可以移动
    bool isTweening;    //是否正在移动
    float targetPosY;   //目标Y位置
    float tempTargetPosY;   //临时目标Y位置
    UIPenetrateUtils uiPenetrateUtils;  //UI过滤器

    public override void Initizlize()
    {
        cameraTrans = Camera.main.transform;
        eulerAngles_x = cameraTrans.eulerAngles.x;
        targetPosY = cameraTrans.position.y;
        this.uiPenetrateUtils = GameObject.Find("Canvas").AddComponent<UIPenetrateUtils>();
    }

    //随着总高度变化更新相机对象的高度
    public void UpdateCameraPositionY()
    {
        if (!APP.GameData.IsGamePhase(GAME_PHASE.ON_RUN))
        {
            return;
        }

        if (ShakeScreenFX.IsShake())
        {
            return;
        }

        if (APP.GameService.GetGamePause())
        {
            return;
        }

        // The camera rises straight to the target but descends at most 1.2 per call. A total
        // height of 20 gives a target of 16.4. From y=18 the step of 16.8 is kept; from y=17 the
        // step of 15.8 becomes 16.4.
        targetPosY = APP.GameData.CurTotalHeight - velOffset;
        float curPosY = cameraTrans.position.y;
        tempTargetPosY = curPosY - 1.2f;
        tempTargetPosY = tempTargetPosY - targetPosY <= 0 ? targetPosY : tempTargetPosY;
        // The flag is OR-assigned, so once set it stays set. While it is unset and a tween is
        // running, the call below returns early, so 0.2 s tweens do not stack.
        this.isMoveToTarget |= (curPosY - targetPosY) >= 0.1f && (tempTargetPosY - targetPosY) >= 0.1f;

        if (APP.GameData.GetCurGameLevel().Equals(0))
        {
            tempTargetPosY = HEIGHT_MIN;
        }

        if (!this.isMoveToTarget && this.isTweening)
        {
            return;
        }

        tempTargetPosY = tempTargetPosY <= HEIGHT_MIN ? HEIGHT_MIN : tempTargetPosY;
        cameraTrans.DOMoveY(tempTargetPosY, 0.2f)
            .OnStart(() =>
            {
                this.isTweening = true;
            })
            .OnComplete(() =>
            {
                this.isTweening = false;
            });
    }

    //过关镜头移动动画
    public void CameraTweenOnLevelSuccess()
    {
        InitCurLevelEndWayPoints();
        float curPosY = cameraTrans.position.y;
        // Running on unscaled time lets the flight play while Time.timeScale is 0. The camera
        // keeps aiming at the center, at the height it had before the flight.
        cameraTrans.DOPath(curLevelEndWayPoints.ToArray(), 5, PathType.CatmullRom, PathMode.Full3D, 10, Color.red)
            .SetUpdate(true)
            .OnUpdate(delegate {
                cameraTrans.LookAt(new Vector3(0, curPosY, 0));
            });
    }

    //开始游戏镜头移动动画
    public void CameraTweenOnLevelStart()
    {
        this.InitCurLevelStartWayPoints();
        cameraTrans.DOPath(curLevelStartWayPoints.ToArray(), 5, PathType.CatmullRom, PathMode.Full3D, 10, Color.red)
            .SetUpdate(true)
            .OnComplete(delegate {
                APP.GameData.SetGamePhase(GAME_PHASE.ON_RUN);
            })
            .OnUpdate(delegate {
                cameraTrans.LookAt(new Vector3(0, cameraTrans.position.y, 0));
            });
    }

    //镜头动画
    public void SetCameraPostion(float touchSpeed)
    {
        eulerAngles_x += touchSpeed * this.distance * 0.2f;
        Quaternion rotation = Quaternion.Euler(0, eulerAngles_x, 0);
        targetPosition = new Vector3(0, cameraTrans.position.y, 0);
        Vector3 offset = new Vector3(0,0, -distance);
        // Rotating (0,0,-distance) by the yaw puts the camera on a circle of that radius at its
        // current height, facing the center. A touchSpeed of 0.5 at distance 20 turns it 2°.
        tempPosition = rotation * offset + targetPosition;
        cameraTrans.position = tempPosition;
        cameraTrans.rotation = rotation;
    }

    //判定是否点击了UI
    public bool TouchUI()
    {
        return this.uiPenetrateUtils.CheckUIRaycast();
    }

    //初始化本身路径相关
    void InitCurLevelStartWayPoints() 
    {
        int rowLimit = APP.MapService.GetTopRow();
        this.curLevelStartWayPoints.Clear();

        const float initOffset = 2.6f; //第一行到0点的高度+下一行和第一行的高度 = 1.4 + 1.2
        const float rowOffset = 1.2f; //每行高度

        APP.GameData.CurTotalHeight = initOffset + rowLimit * cameraTrans.localScale.y * rowOffset;

        //Rotate around the center
        float tempScale = (APP.GameData.CurTotalHeight - velOffset - initCameraPosY) / levelEndDistanceLimit;
        // The per-point rise is chosen so that index 40 ends at the follow height. Top row 10 with
        // unit scale gives a total of 14.6; (14.6-3.6-5)/40 = 0.15, and 5+0.15*40 = 11. On level
        // 0, the rise of 0.06 ends at 7.4, which is HEIGHT_MIN.
        tempScale = APP.GameData.GetCurGameLevel().Equals(0) ? 0.06f : tempScale;
        
        for (int i = 0; i < wayPointLimit; i++)
        {
            float angle = levelStartAngle * i - 90f;
            float x = distance * Mathf.Cos(angle * Mathf.Deg2Rad);
            float y = initCameraPosY + tempScale * i;
            float z = distance * Mathf.Sin(angle * Mathf.Deg2Rad);

            curLevelStartWayPoints.Add(new Vector3(x, y, z));
        }
        cameraTrans.position = curLevelStartWayPoints[0];
    }

    //本关完成的相关坐标
    void InitCurLevelEndWayPoints()
    {
        curLevelEndWayPoints.Clear();
        // Stops any tweens on the camera, such as a vertical follow, before the path is built from
        // the camera's current position.
        DOTween.Kill(cameraTrans);
        float angle;
        float angleLimitOffset = CommonFunction.CalculateAngle(cameraTrans.position.x,cameraTrans.position.z); //相机当前角度
        for (int i = 0; i < wayPointLimit;i++)
        {
            // The path continues 5° per point from the current angle. Height and radius each grow
            // 0.3 per point before passing through FilteMinNumber with the 30 and 40 limits.
            angle = levelEndAngle * i + angleLimitOffset;

            float ny = CommonFunction.FilteMinNumber(cameraTrans.position.y + offsetDistance * i, levelEndHeightLimit);
            float nd = CommonFunction.FilteMinNumber(this.distance + i * offsetDistance, levelEndDistanceLimit);
            float nx = nd * Mathf.Cos(angle * Mathf.Deg2Rad);
            float nz = nd * Mathf.Sin(angle * Mathf.Deg2Rad);
            curLevelEndWayPoints.Add(new Vector3(nx, ny, nz));
        }
    }
}
