/*
 * Pops the success tip to 1.1 and back over 0.8s and waits 5s. It then opens UIGameStart with
 * false and hides itself, about 5.8s after the show.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UILevelSuccess : UIBase
{
    public Text txtSuccessTips;
    public override void OnInit()
    {
    }

    public override void OnHandler(int eventCode, object data)
    {
    }

    public override void OnShow(params object[] prama)
    {
        DOTween.Kill(gameObject,false);
        Sequence seq = DOTween.Sequence();
        seq.Append(txtSuccessTips.transform.DOScale(1.1f, 0.5f));
        seq.Append(txtSuccessTips.transform.DOScale(1f, 0.3f));
        seq.AppendInterval(5);
        seq.AppendCallback(() =>
        {
            NextStep();            
        });
    }

    public override void OnHide(bool isDestory = false)
    {
        gameObject.SetActive(false);
    }

    private void NextStep()
    {
        // Passing false makes UIGameStart fade to opaque first, which is the path that shows the
        // ad and the progress UI.
        APP.UIManager.ShowUI("UIGameStart",false);
        APP.UIManager.HideUI("UILevelSuccess");
    }
}
