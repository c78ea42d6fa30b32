/*
 * Countdown panel that drains an image fill from full to empty over three seconds, then runs the
 * callback passed as the first show argument once and clears it.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UITimeOut : UIBase {
    public Image imgTimeOut;
    private Action callBack;
    public override void OnInit() {
        
    }


    public override void OnShow(object[] prama) {
        if (prama.Length != 0) {
            // With no arguments, a callback left from an earlier show that never finished is kept;
            // a non-Action argument makes the cast throw.
            callBack = (Action) prama[0];
        }
        imgTimeOut.fillAmount = 1;
        DOTween.Kill(gameObject);
        var mSequence = DOTween.Sequence();
        mSequence.SetTarget(gameObject);
        mSequence.Append(imgTimeOut.DOFillAmount(0, 3));
        mSequence.AppendCallback(() => {
            callBack?.Invoke();
            callBack = null;
        });
    }

    public override void OnHide(bool isDestory = false) {
        DOTween.Kill(gameObject);
        gameObject.SetActive(false);
    }

    public override void OnHandler(int eventCode, object data) {
        
    }
}
