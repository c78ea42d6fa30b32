/*
 * Floating message panel that shows a text with an animation chosen by the caller, then hides
 * itself through the UI manager. OnInit records the text's starting Y, which the flow, fade and
 * stay modes use as their vertical reference. The pop, flow and fade modes each build a DOTween
 * sequence targeted at this game object. OnShow kills that target before starting a new message,
 * so a fresh call cuts short the previous sequence and its pending hide. HideUI resets font,
 * scale, text and size so that the next message starts from a known state.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIMessageTips : UIBase {
	public Text txtMsgTips;
	public Font defaultFont;
	public Font specialFont;
	/// <summary>
	/// World Y captured in OnInit; the modes start 50 units below it and the flow mode ends 50
	/// units above it.
	/// </summary>
	private float initPosY;

	private float initPosX;

	private MSG_ANIM_TYPE showType;
	public override void OnInit() {
		initPosX = txtMsgTips.transform.position.x;
		initPosY = txtMsgTips.transform.position.y;
		txtMsgTips.text = "";
	}

	public override void OnShow(object[] prama) {
		// Needs the text at index 0 and an MSG_ANIM_TYPE at index 1; fewer arguments log a warning
		// and leave the display unchanged, and a wrong type in either slot makes its cast throw.
		if (prama.Length < 2) {
			Debug.LogWarning("[飘字容器]参数个数错误。至少包含文本内容、播放方式");
			return;
		}
		string text = (string)prama[0];
		showType = (MSG_ANIM_TYPE)prama[1];
		// Without this kill, an older sequence could still reach its HideUI callback and close the
		// new message early.
		DOTween.Kill(gameObject);
		switch (showType) {
			case MSG_ANIM_TYPE.POP: OnPopMsg(text); break;
			case MSG_ANIM_TYPE.FLOW: OnFlowMsg(text); break;
			case MSG_ANIM_TYPE.FADE_OUT: OnFadeOut(text); break;
			case MSG_ANIM_TYPE.STAY: OnStay(text); break;
			case MSG_ANIM_TYPE.NONE: break;
			default:
				Debug.LogWarning("[飘字容器]播放方式错误"); break;
		}
	}
	public override void OnHide(bool isDestory = false) {
		gameObject.SetActive(false);
	}
	public override void OnHandler(int eventCode, object data) {

	}
	private void OnPopMsg(string str) {
		txtMsgTips.text = str;
		txtMsgTips.transform.localScale = Vector3.zero;
		txtMsgTips.color = new Color(1, 1, 1, 1);
		// Timeline: grow to full size over 0.5s, hold until 1s, shrink and fade over 0.5s, then
		// hide at 2s.
		Sequence sequence = DOTween.Sequence();
		sequence.SetTarget(gameObject);
		sequence.AppendCallback(() => {
			txtMsgTips.transform.DOScale(1, 0.5f);
			DOTweenModuleUI.DOFade(txtMsgTips, 1, 0.5f);
		});
		sequence.AppendInterval(1);
		sequence.AppendCallback(() => {
			txtMsgTips.transform.DOScale(0, 0.5f);
			DOTweenModuleUI.DOFade(txtMsgTips, 0, 0.5f);
		});
		sequence.AppendInterval(1);
		sequence.AppendCallback(() => {
			HideUI();
		});
	}

	private void OnFlowMsg(string str) {
		txtMsgTips.text = str;
		txtMsgTips.transform.localScale = Vector3.one;
		txtMsgTips.color = new Color(1, 1, 1, 0);
		// Starts transparent, 50 below the recorded Y and at this object's X; for example, with
		// initPosY 300 it rises from 250 to 300 while fading in, rises to 350 while fading out
		// from 1s, and hides at 2s.
		txtMsgTips.transform.position = new Vector3(transform.transform.position.x, initPosY - 50, txtMsgTips.transform.position.z);
		Sequence sequence = DOTween.Sequence();
		sequence.SetTarget(gameObject);
		sequence.AppendCallback(() => {
			txtMsgTips.transform.DOMoveY(initPosY, 0.5f);
			DOTweenModuleUI.DOFade(txtMsgTips, 1, 0.5f);
		});
		sequence.AppendInterval(1);
		sequence.AppendCallback(() => {
			txtMsgTips.transform.DOMoveY(initPosY + 50, 0.5f);
			DOTweenModuleUI.DOFade(txtMsgTips, 0, 0.5f);
		});
		sequence.AppendInterval(1);
		sequence.AppendCallback(() => {
			HideUI();
		});
	}
	private void OnFadeOut(string str) {
		txtMsgTips.text = str;
		txtMsgTips.transform.localScale = Vector3.one;
		txtMsgTips.color = new Color(1, 1, 1, 0);
		// Same start point as the flow mode but without movement: it fades in over 0.2s, fades out
		// over a full second from 1s, and hides at 2s as that fade ends.
		txtMsgTips.transform.position = new Vector3(transform.transform.position.x, initPosY - 50, txtMsgTips.transform.position.z);
		Sequence sequence = DOTween.Sequence();
		sequence.SetTarget(gameObject);
		sequence.AppendCallback(() => {
			DOTweenModuleUI.DOFade(txtMsgTips, 1, 0.2f);
		});
		sequence.AppendInterval(1);
		sequence.AppendCallback(() => {
			DOTweenModuleUI.DOFade(txtMsgTips, 0, 1);
		});
		sequence.AppendInterval(1);
		sequence.AppendCallback(() => {
			HideUI();
		});
	}

	/// <summary>
	/// Only this mode switches to the default font, and it builds no sequence, so the text stays
	/// until something else hides the panel.
	/// </summary>
	private void OnStay(string str) {
		txtMsgTips.font = defaultFont;
		txtMsgTips.transform.localScale = Vector3.one;
		txtMsgTips.color = new Color(1, 1, 1, 1);
		txtMsgTips.transform.position = new Vector3(transform.transform.position.x, initPosY - 50, txtMsgTips.transform.position.z);
		txtMsgTips.text = str;
	}


	/// <summary>
	/// Switches back to the special font, which undoes the font change made in OnStay.
	/// </summary>
	private void HideUI() {
		txtMsgTips.font = specialFont;
		txtMsgTips.transform.localScale = Vector3.one;
		txtMsgTips.text = "";
		txtMsgTips.fontSize = 50;
		APP.UIManager.HideUI(typeof(UIMessageTips).Name, true);
	}
}
