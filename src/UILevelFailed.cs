/*
 * Plays a failure tip that wobbles, drifts 100 units down and fades out over 2s, then opens
 * UIGameStart with false and hides itself. OnHide restores the tip's colour, rotation and the
 * height recorded in OnInit.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UILevelFailed : UIBase
{
    public Text txtTips;
    private float initTxtPosY;
    public override void OnInit()
    {
        // The world-space y is captured once and used both as the drift start and as the reset
        // value.
        initTxtPosY = txtTips.transform.position.y;
    }

    public override void OnShow(params object[] prama)
    {
        DOTween.Kill(gameObject,false);
        txtTips.transform.DOPunchRotation(Vector3.forward * 10, 2f, 2, 0);
        txtTips.transform.DOMoveY(initTxtPosY - 100f, 2f);
        
        txtTips.DOFade(0, 2f).OnComplete(() =>
        {
            APP.UIManager.ShowUI("UIGameStart", false);
            APP.UIManager.HideUI("UILevelFailed");
        });
    }

    public override void OnHandler(int eventCode, object data)
    {
    }

    public override void OnHide(bool isDestory = false)
    {
        txtTips.color = new Color(1, 1, 1, 1);
        txtTips.transform.rotation = Quaternion.identity;
        txtTips.transform.position = new Vector3(txtTips.transform.position.x, initTxtPosY, txtTips.transform.position.z);
        gameObject.SetActive(false);
    }
}
