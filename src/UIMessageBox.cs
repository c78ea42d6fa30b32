/*
 * Shows a message box whose arguments are the text, then an optional confirm Action and an
 * optional cancel Action. Up to two arguments give a single confirm button, and three give confirm
 * and cancel buttons. Either button runs its callback, if any, then the mask-click close, which
 * pops the box, hides the mask and shrinks it to 0 before UIManager hides it.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIMessageBox : UIBase
{
    public Button btnConfirmSingle;
    public Button btnConfirm;
    public Button btnCancel;
    public Image imgBgMask;
    public Text txtContent;

    private bool isSingle;

    private string strContent = "";

    public override void OnInit()
    {
        return;
    }

    private Action confirmAction;
    private Action cancelAction;

    public override void OnShow(object[] prama)
    {        
        // With no arguments it only logs a warning, and nothing is shown or animated.
        if (prama.Length == 0)
        {
            Debug.LogWarning("[消息盒子]参数个数错误");
            return;
        }        
        
        Sequence seqShow = DOTween.Sequence();
        seqShow.Append(transform.DOScale(1.1f, 0.3f));
        seqShow.Append(transform.DOScale(1.0f, 0.2f));
        
        // For example, ("Saved", onOk) shows the single button bound to onOk, while ("Quit?",
        // onYes, onNo) shows both buttons.
        isSingle = prama.Length <= 2;
        strContent = (string) prama[0];
        btnConfirm.gameObject.SetActive(!isSingle);
        btnCancel.gameObject.SetActive(!isSingle);
        btnConfirmSingle.gameObject.SetActive(isSingle);
        txtContent.text = strContent;
        imgBgMask.gameObject.SetActive(true);
        Debug.Log("[消息盒子]" + strContent);
        if (prama.Length >= 2)
        {
            confirmAction = (Action) prama[1];
        }

        if (prama.Length >= 3)
        {
            cancelAction = (Action) prama[2];
        }
    }

    public override void OnHide(bool isDestory = false)
    {
        // Callbacks are cleared so a later one-argument show finds none. Scale is reset to 1
        // because the close animation leaves it at 0.
        strContent = "";
        cancelAction = null;
        confirmAction = null;
        transform.localScale = Vector3.one;
        gameObject.SetActive(false);
    }

    public void OnCancelClick()
    {
        if (cancelAction != null)
        {
            cancelAction();
        }
        OnImgMaskClick();
    }

    public void OnConfirmClick()
    {
        if (confirmAction != null)
        {
            confirmAction();
        }
        OnImgMaskClick();
    }

    public void OnImgMaskClick()
    {
        Sequence seqHide = DOTween.Sequence();
        seqHide.Append(transform.DOScale(1.1f, 0.3f));
        seqHide.AppendCallback(() =>
        {
            imgBgMask.gameObject.SetActive(false);
        });
        seqHide.Append(transform.DOScale(0, 0.2f));
        seqHide.AppendCallback(() =>
        {            
            APP.UIManager.HideUI("UIMessageBox");
        });
    }

    public override void OnHandler(int eventCode, object data)
    {
    }
}
