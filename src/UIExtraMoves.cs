/*
 * Shows a popup that takes a confirm callback and a cancel callback from its show arguments, then
 * grows and wobbles its main image. A confirm tap runs the confirm callback and the popup stays
 * open; a cancel tap runs the cancel callback and then the popup shrinks away before UIManager
 * hides it.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIExtraMoves : UIBase
{
    public Image imgTimeOut;
    public Image imgTimeOutMain;
    public Button btnCancel;

    /// <summary>
    /// Callbacks are kept across shows, so a later OnShow with fewer arguments leaves the earlier
    /// callback in place.
    /// </summary>
    private Action cancelCallBack;
    private Action confirmCallBack;

    public override void OnInit()
    {
        
    }

    public override void OnHandler(int eventCode, object data)
    {
        
    }

    public override void OnShow(params object[] prama)
    {
        if (prama.Length >= 1)
        {
            // Argument 0 must be an Action or the cast throws; argument 1 is the cancel callback.
            confirmCallBack = (Action) prama[0];
        }

        if (prama.Length >= 2)
        {
            cancelCallBack = (Action) prama[1];
        }
        
        ResetUI();
        Sequence seqStart = DOTween.Sequence();
        seqStart.Append(imgTimeOutMain.transform.DOScale(1f, 1f));
        // Inserted at time 0, so the 2s, 10-degree wobble around z runs alongside the 1s grow from
        // the zero scale that ResetUI set.
        seqStart.Insert(0,imgTimeOutMain.transform.DOPunchRotation(Vector3.forward * 10, 2f, 2, 0));
      
    }

    public override void OnHide(bool isDestory = false)
    {
        gameObject.SetActive(false);
    }

    public void OnCancelTxtClick()
    {
        if (cancelCallBack != null)
        {
            cancelCallBack();
        }
        CloseSelf();
    }

    public void OnConfirmClick()
    {
        if (confirmCallBack != null)
        {
            confirmCallBack();
        }
    }
    
    private void CloseSelf()
    {
        Sequence seqHide = DOTween.Sequence();
        seqHide.Append(this.transform.DOScale(1.1f, 0.3f));
        seqHide.Append(this.transform.DOScale(0, 0.2f));
        seqHide.AppendCallback(() =>
        {
            APP.UIManager.HideUI("UIExtraMoves");
        });
    }

    private void ResetUI()
    {
        imgTimeOut.fillAmount = 1;
        imgTimeOutMain.transform.localScale = Vector3.zero;
        transform.localScale = Vector3.one;
    }
    
}
