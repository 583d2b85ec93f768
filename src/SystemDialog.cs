/*
 * A message dialog whose Setup stores the text, look and callback, then builds its buttons as
 * child objects. Each button calls back into this dialog by method name. The yes and no handlers
 * close the dialog with the matching Dialog result.
 */
using UnityEngine;

/// <summary>
/// アプリのメッセージダイアログ。AppearanceType は見た目、ButtonType は並ぶボタン。
/// </summary>
public class SystemDialog : Dialog
{
	public enum AppearanceType
	{
		Non,
		Warning,
		Infomation,
		InfomationOnlyOk,
		Confirm,
		ExLevelUp,
	}

	public enum ButtonType
	{
		Ok,
		YesNo,
		OkRed,
	}

	public AppearanceType appearanceType;

	public void Setup(string _message, AppearanceType _appearanceType, ButtonType _buttonType, Dialog.Callback _callback)
	{
		message = _message;
		appearanceType = _appearanceType;
		callback = _callback;
		if (_buttonType == ButtonType.YesNo) {
			AddButton("Yes", "OnClickYes");
			AddButton("No", "OnClickNo");
		} else {
			AddButton("Ok", "OnClickYes");
		}
	}

	private void AddButton(string name, string method)
	{
		GameObject buttonObject = new GameObject(name);
		buttonObject.transform.parent = transform;
		LabelButton button = buttonObject.AddComponent<LabelButton>();
		button.Text = name;
		button.scriptWithMethodToInvoke = this;
		button.methodToInvoke = method;
	}

	private void OnClickYes()
	{
		Close(RESULT_YES);
	}

	private void OnClickNo()
	{
		Close(RESULT_NO);
	}
}
