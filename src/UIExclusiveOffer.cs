/*
 * Animates an offer popup in and out by scaling its transform with DOTween sequences. On a buy tap
 * it pulses the button, logs the click, calls PlatformService.Pay with 1 and then runs the same
 * close animation, which ends in UIManager.HideUI.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIExclusiveOffer : UIBase
{
    public Button btnBuy;
    public Text txtDontBuy;

    public override void OnInit()
    {
        
    }

    public override void OnHandler(int eventCode, object data)
    {
       
    }

    public override void OnHide(bool isDestory = false)
    {
        gameObject.SetActive(false);        
    }

    public override void OnShow(params object[] prama)
    {
        // Scaling starts from whatever scale the transform holds, such as 0 after a close. It goes
        // up to 1.1 over 0.3s and settles at 1.0 over 0.2s.
        Sequence seqShow = DOTween.Sequence();
        seqShow.Append(transform.DOScale(1.1f, 0.3f));
        seqShow.Append(transform.DOScale(1.0f, 0.2f));
    }

    public void OnBGMaskClick()
    {
        Sequence seqHide = DOTween.Sequence();
        seqHide.Append(transform.DOScale(1.1f, 0.3f));
        seqHide.Append(transform.DOScale(0f, 0.2f));
        seqHide.AppendCallback(() =>
        {       
            APP.UIManager.HideUI("UIExclusiveOffer");
        });
    }

    public void OnBuyClick()
    {        
        Sequence seqPlay = DOTween.Sequence();
        seqPlay.Append(btnBuy.transform.DOScale(1.1f, 0.1f));
        seqPlay.Append(btnBuy.transform.DOScale(1f, 0.1f));
        seqPlay.AppendCallback(() =>
        {
            APP.BILogService.UISalesClick();
            APP.PlatformService.Pay(1);
            // Closing follows the Pay call in the same callback, after the 0.2s button pulse.
            this.OnBGMaskClick();            
        });
    }
}
