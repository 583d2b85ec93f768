/*
 * Shows a legend mission message with either a single OK button or a yes and no pair, as chosen by
 * the ELegendDialogButtonType setter. The caller sets the text and both callbacks first. Each
 * button handler then closes the dialog and runs its matching callback.
 */
using System;
using UnityEngine;

/// <summary>
/// レジェンドミッションのダイアログ (Resources/LegendMission/LegendDialog)。ボタンを押すと閉じて、
/// はい・OK なら yes、いいえなら no の callback を呼ぶ (null なら呼ばない)。
/// </summary>
public class LegendDialog : MonoBehaviour
{
	public Label textLabel;
	public GameObject okButton;
	public GameObject yesButton;
	public GameObject noButton;

	private Action yesCallBack;
	private Action noCallBack;
	private eLegendDialogButtonType buttonType;

	/// <summary>
	/// OK だけか、はい・いいえか。
	/// </summary>
	public eLegendDialogButtonType ELegendDialogButtonType {
		get { return buttonType; }
		set {
			buttonType = value;
			okButton.SetActive(buttonType == eLegendDialogButtonType.OK);
			yesButton.SetActive(buttonType == eLegendDialogButtonType.YESNO);
			noButton.SetActive(buttonType == eLegendDialogButtonType.YESNO);
		}
	}

	public void setTextLabel(string text)
	{
		textLabel.Text = text;
	}

	public void setCallBack(Action yes, Action no)
	{
		yesCallBack = yes;
		noCallBack = no;
	}

	private void OnClickYes()
	{
		Close(yesCallBack);
	}

	private void OnClickNo()
	{
		Close(noCallBack);
	}

	private void Close(Action callBack)
	{
		// Unity destroys the object after the current frame, so the callback still runs. A null
		// callback is skipped.
		Destroy(gameObject);
		if (callBack != null) {
			callBack();
		}
	}
}
