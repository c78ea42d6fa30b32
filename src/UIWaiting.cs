/*
 * Spinner panel that rotates an image in an endless loop and hides itself after a fixed wait
 * unless it is hidden earlier. Each show restarts both the spin and the timer.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIWaiting : UIBase {
    public Image imgMain;
    private Coroutine timeOutRoutine;
    public override void OnInit() {
        
    }

    public override void OnShow(object[] prama) {
        DOTween.Kill(gameObject);
        // Stopping the old timer first gives a repeated show the full wait instead of the earlier
        // deadline.
        if (timeOutRoutine != null) {
            StopCoroutine(timeOutRoutine);
        }
        timeOutRoutine = StartCoroutine(WaitTimeOut());
        
        var mSequence = DOTween.Sequence();
        // Two linear one-second half turns make one clockwise turn every two seconds, and
        // SetLoops(-1) repeats them without end.
        mSequence.Append(imgMain.transform.DORotate(new Vector3(0,0,-180), 1, RotateMode.Fast).SetEase(Ease.Linear));
        mSequence.Append(imgMain.transform.DORotate(new Vector3(0,0,-360), 1, RotateMode.Fast).SetEase(Ease.Linear));
        mSequence.SetLoops(-1);
        mSequence.SetTarget(gameObject);
    }



    public override void OnHide(bool isDestory = false) {
        if (timeOutRoutine != null) {
            StopCoroutine(timeOutRoutine);
            timeOutRoutine = null;
        }
        gameObject.SetActive(false);
    }

    public override void OnHandler(int eventCode, object data) {
        
    }

    IEnumerator WaitTimeOut() {
        yield return new WaitForSeconds(Constants.PURCHASE_WAIT_TIME);
        APP.UIManager.HideUI(typeof(UIWaiting).Name,true);
    }
}
