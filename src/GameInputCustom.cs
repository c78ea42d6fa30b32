/*
 * Handles shooting during the run phase. It picks the next ball color and shows it on bulletImg,
 * with a pop-in scale tween whenever the move count changed. A tap that raycasts onto layer 9
 * fires a pooled bullet at the hit object and spends a move. curMaterialIndex and
 * lastMaterialIndex together decide when a new color is rolled. Events refresh the moves text and
 * reset the color at level end, and Escape or Home opens a quit dialog.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameInputCustom : MonoBehaviour ,IEventHandler{

    /// <summary>
    /// Bit 9 set, so the raycast hits only objects on layer 9.
    /// </summary>
    private LayerMask mask = 1 << 9;

    /// <summary>
    /// Color IDs picked since the last reset; the list is cleared once its count equals the level's
    /// palette length.
    /// </summary>
    private List<int> usedColors = new List<int>();

    public Image bulletImg;
    public Text txtLeftMoves;

    private int lastMaterialIndex;
    private int curMaterialIndex;

    private GameObject bullet;
    private Vector3 bulletPos;

    /// <summary>
    /// True while the pop-in tween runs, so Update does not start a new sequence every frame.
    /// curLeftMoves is synced at the tween's end, so it runs once per change in moves.
    /// </summary>
    private bool scaleToTarget;

    private int curLeftMoves;

    private int curLevel;

    void Start() {
        APP.EventManager.AddEventListener(EventCode.UPDATE_LIFT_BULLET_SHOW, this);
        APP.EventManager.AddEventListener(EventID.GAME_CLEAR_LEVEL_DATA, this);
        txtLeftMoves.text = APP.GameData.GetCurTotalMoves().ToString();
    }

    void Update() {

        // Runs before the phase check, so the quit dialog works in any phase.
        ChcekExitGame();

        if (!APP.GameData.IsGamePhase(GAME_PHASE.ON_RUN)) {
            bulletImg.gameObject.SetActive(false);
            return;
        }

        // Rolls a new color on the first frame of a level, after GAME_CLEAR_LEVEL_DATA resets the index to 0, and
        // whenever the color equals the one last shot.
        if (curMaterialIndex == 0 || curMaterialIndex == lastMaterialIndex) {
            curMaterialIndex = RandomMaterialIndex();
        }
        // The preview is shown only while the last-bullet-destroyed flag is true. A shot sets it
        // false below, which hides the preview until it is set true again.
        if (APP.GameData.GetLastBulletDestory()) {
            bulletImg.gameObject.SetActive(true);


            if (!scaleToTarget && curLeftMoves != APP.GameData.GetCurTotalMoves()) {
                bulletImg.transform.localScale = Vector3.zero;
                Sequence seq = DOTween.Sequence();
                seq.AppendCallback(() => {
                    scaleToTarget = true;
                });
                seq.Append(bulletImg.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.InCirc));
                seq.AppendCallback(() => {
                    scaleToTarget = false;
                    curLeftMoves = APP.GameData.GetCurTotalMoves();
                    UpdateLeftMoves();
                });
            }

            Color outColor;
            // The color ID maps to an HTML color string. If parsing fails, the preview color, the
            // stored bullet color and the progress event are all left unchanged for that frame.
            if (ColorUtility.TryParseHtmlString(CommonFunction.GetColorNumberByColorID((COLOR_ID)curMaterialIndex), out outColor)) {

                bulletImg.GetComponent<Image>().color = outColor;
                APP.GameData.SetCurBulletColor(outColor);
                APP.EventManager.DispatchEvent(EventCode.UPDATE_PROGRESS_COLOR);
            }
        }
        else {
            bulletImg.gameObject.SetActive(false);
        }

        RaycastHit hitInfo;
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, Mathf.Infinity, mask.value)) {
            if (!APP.CameraService.TouchUI()) {
                if (TouchUtil.Tap()) {
                    if (IsForbidShoot(hitInfo)) return;
                    if (APP.UIManager.GetIsShowing("UIMainBtns")) {
                        APP.UIManager.HideUI("UIMainBtns");
                    }
                    //获取射击子弹
                    bullet = APP.ResourceManager.Bullet_Pool.Create();

                    // Keeps drawing from the pool until it gets a bullet that is not already in
                    // flight.
                    while (bullet.GetComponent<Bullet>().isShoot) {
                        bullet = APP.ResourceManager.Bullet_Pool.Create();
                    }

                    //获取射击属性
                    bullet.GetComponent<MeshRenderer>().material = CommonFunction.GetMaterialByColorID((COLOR_ID)curMaterialIndex);

                    bullet.GetComponent<Bullet>().curBulletColorID = (COLOR_ID)curMaterialIndex;

                    //处理射击初始化属性
                    bullet.gameObject.SetActive(true);
                    GameObject targetCylinder = hitInfo.collider.gameObject;

                    APP.GameData.SetLastBulletDestory(false);

                    bullet.GetComponent<Bullet>().Shoot(targetCylinder);
                    // Recording the shot color makes cur equal last, so the next Update rolls a
                    // new color.
                    lastMaterialIndex = curMaterialIndex;

                    // One move per shot. At exactly 1 move left, GAMEPLAY_ONE_BALL_LEFT is dispatched; otherwise the
                    // count is held at 0 or above.
                    APP.GameData.SetCurTotalMoves(APP.GameData.GetCurTotalMoves() - 1);

                    if (APP.GameData.GetCurTotalMoves().Equals(1)) {
                        APP.EventManager.DispatchEvent(EventID.GAMEPLAY_ONE_BALL_LEFT);
                    }
                    else {
                        if (APP.GameData.GetCurTotalMoves() <= 0)
                            APP.GameData.SetCurTotalMoves(0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each key press opens a confirm dialog; confirming quits the application and cancelling does
    /// nothing.
    /// </summary>
    private void ChcekExitGame() {
        if (Input.GetKeyDown(KeyCode.Escape)|| Input.GetKeyDown(KeyCode.Home)){
            Action confirm = Confirm;
            Action cancel = Cancel;
            APP.UIManager.ShowUI("UIMessageBox", "are you sure quit?", confirm, cancel);
        }
    }

    private void Confirm() {
        Application.Quit();
    }
    private void Cancel() {

    }

    /// <summary>
    /// Picks a random entry from the current level's ball color palette. It retries recursively
    /// only when the candidate is already in usedColors and equals the last shot color; otherwise
    /// it records the candidate. For a palette of A and B, with A just shot and usedColors holding
    /// A, rolling A retries and rolling B returns B and records it.
    /// </summary>
    public int RandomMaterialIndex() {

        curLevel = APP.GameData.GetCurGameLevel();
        COLOR_ID[] clrs = APP.LevelDataManager.GetLevelData(curLevel).ballColorArray;
        if (clrs.Length == usedColors.Count) {
            usedColors.Clear();
        }
        int randidx = RandomUtils.GetIntagerNumberInRange(0, clrs.Length);
        int resIndex = (int)clrs[randidx];
        if (usedColors.Count != 0 && usedColors.IndexOf(resIndex) >= 0 && resIndex == lastMaterialIndex) {
            resIndex = RandomMaterialIndex();
        }
        else {
            usedColors.Add(resIndex);
        }
        return resIndex;
    }

    /// <summary>
    /// Blocks a shot when the map is not clickable, when the hit is tagged Water or TowerBase, when
    /// it is a DARK cylinder, or when no moves are left.
    /// </summary>
    private bool IsForbidShoot(RaycastHit hitInfo) {

        if (!APP.MapService.canClick)
            return true;

        if (hitInfo.collider.tag.Equals("Water") || hitInfo.collider.tag.Equals("TowerBase")) {
            return true;
        }

        if (hitInfo.collider.gameObject.GetComponent<CylinderItem>()) {
            if (hitInfo.collider.gameObject.GetComponent<CylinderItem>().curColorID == COLOR_ID.DARK)
                return true;
        }

        if (APP.GameData.GetCurTotalMoves().Equals(0)) {
            return true;
        }

        return false;
    }


    private void UpdateLeftMoves() {
        txtLeftMoves.text = APP.GameData.GetCurTotalMoves().ToString();
    }

    /// <summary>
    /// Event callback registered in Start for the two event codes handled below.
    /// </summary>
    public void OnHandler(int eventCode, object data) {
        switch (eventCode) {
            case EventCode.UPDATE_LIFT_BULLET_SHOW:
                UpdateLeftMoves();
                break;
            case EventID.GAME_CLEAR_LEVEL_DATA:
                // GAME_CLEAR_LEVEL_DATA is dispatched at level end; a zero index makes Update roll a fresh
                // color for the next level.
                curMaterialIndex = 0; 
                break;
        }
    }
}
