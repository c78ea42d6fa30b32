/*
 * Moves the camera each frame according to the game phase read from APP.GameData. On start it
 * plays the level-start camera tween once. While running it follows height, pans the camera by
 * horizontal drag and lets it coast after a flick, and runs the level-0 guide. On end it resets
 * input and opens the success or failure UI once. isStartLevel and isEndLevel clear each other, so
 * each start and end action runs once per level.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class GameCamera : MonoBehaviour {
    private LayerMask collisonLayerMask;

    private bool isStartLevel;
    private bool isEndLevel;

    private float dampWaitTime;
    private float dampStartSpeed;
    /// <summary>
    /// Velocity reference that Mathf.SmoothDamp reads and updates; it must persist across frames
    /// for the damping to be smooth.
    /// </summary>
    private float dameRotateVel;//平滑死区速度

    private bool dampRotateToggle;
    private Coroutine delayRoutine;

    private void Start() {
        APP.CameraService.Initizlize();
    }

    private void Update() {
        switch (APP.GameData.GetGamePhase()) {
            case GAME_PHASE.ON_START:
                OnGameStart();
                break;
            case GAME_PHASE.ON_RUN:
                OnGameRunning();
                break;
            case GAME_PHASE.ON_END:
                OnGameEnd();
                break;
        }
    }

    

    private void OnGameStart() {
        // The guard keeps the start tween from restarting every frame of ON_START. Clearing
        // isEndLevel below lets the next ON_END phase run again.
        if (isStartLevel) return;

        isEndLevel = false;
        APP.CameraService.CameraTweenOnLevelStart();

        isStartLevel = true;
    }

    private void OnGameRunning() {
        APP.CameraService.UpdateCameraPositionY();

        if (APP.CameraService.TouchUI()) {
            return;
        }

        ShowGuideInfo();

        #region 视点正面相机移动
        if (TouchUtil.TouchMoved()) {
            dampStartSpeed = Input.GetAxis("Mouse X");
            APP.CameraService.SetCameraPostion(dampStartSpeed);
        }

        if (TouchUtil.TouchEnded()) {
            // Only a drag release, not a tap, whose last axis speed is at least 0.2 starts
            // coasting. Coasting time scales with speed: a speed of 0.8 gives 0.5 × 0.8 = 0.4 s.
            if (!TouchUtil.Tap() && Mathf.Abs(dampStartSpeed) >= 0.2f) {
                dampWaitTime = 0.5f * Mathf.Abs(dampStartSpeed);
                dampRotateToggle = true;
                // Stopping the earlier timer keeps a previous flick's routine from switching
                // coasting off too early.
                if (delayRoutine != null) StopCoroutine(delayRoutine);
                delayRoutine = StartCoroutine(DelayAction());
            }
        }

        if (dampRotateToggle) {
            // Each frame eases the speed toward 0 with a 0.2 s smooth time and pans by it, until
            // DelayAction clears the toggle.
            dampStartSpeed = Mathf.SmoothDamp(dampStartSpeed, 0, ref dameRotateVel, 0.2f);
            APP.CameraService.SetCameraPostion(dampStartSpeed);
        }

        #endregion
    }

    IEnumerator DelayAction() {
        yield return new WaitForSeconds(dampWaitTime);
        dampRotateToggle = false;
    }

    private void OnGameEnd() {
        // These two lines run on every ON_END frame; everything after the guard runs once per
        // level end.
        isStartLevel = false;
        APP.UIManager.HideUI("UIExtraMoves");

        if (isEndLevel) return;

        Input.ResetInputAxes();

        APP.CameraService.eulerAngles_x = 0;

        // A level percent of 1 or more counts as success; only success also plays the camera
        // tween.
        if (APP.GameData.GetCurLevelPercent() >= 1) {
            APP.CameraService.CameraTweenOnLevelSuccess();

            APP.EventManager.DispatchEvent(EventID.OPEN_LVLSUCESS_UI);//成功通知
        } else {
            APP.EventManager.DispatchEvent(EventID.OPEN_LVLFAILED_UI);//失败通知
        }

        APP.EventManager.DispatchEvent(EventID.GAME_CLEAR_LEVEL_DATA);

        isEndLevel = true;
    }

    private const float deltaOffsetX = 5f;
    private float mouseOffsetX;
    /// <summary>
    /// 展示引导信息
    /// </summary>
    private void ShowGuideInfo() {

        // The guide logic runs only on level 0.
        if (!APP.GameData.GetCurGameLevel().Equals(0))
            return;

        if (APP.GameData.GetNeedShowGuide()) {
            APP.GameService.InitGuide();
            APP.GameData.CloseNeedShowGuide();
        }

        if (!APP.GameService.isInitGuideInfo) return; 

        if (TouchUtil.Tap() && APP.UIManager.GetIsShowing("UIMessageTips")) {
            APP.UIManager.HideUI("UIMessageTips");
        }

        if (TouchUtil.TouchEnded()) {
            APP.GameService.HideGuide();
            mouseOffsetX = 0;
            return;
        }
        // A value of -1 marks that the tip was already shown. Dragging then stops adding up until
        // a touch end resets the value to 0.
        if (mouseOffsetX < 0) return;
        if (TouchUtil.TouchMoved()) {
            mouseOffsetX += Mathf.Abs(Input.GetAxis("Mouse X"));
            // The absolute Mouse X values add up over drag frames. Once the sum passes 5, the
            // guide is hidden and the tip is shown once.
            if (mouseOffsetX > deltaOffsetX) {
                mouseOffsetX = -1;
                APP.GameService.HideGuide();
                APP.UIManager.ShowUI("UIMessageTips", "Click a block with the same color of the ball", MSG_ANIM_TYPE.STAY);
            }
        }
    }

}
