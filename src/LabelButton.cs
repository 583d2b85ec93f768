/// <summary>
/// 文字付きボタン。押すとクリック音 (isPlaySeClick のとき) を鳴らしてから登録したメソッドを呼ぶ。
/// </summary>
public class LabelButton : UIButton
{
	public const string DEFAULT_SE_CLICK = "se_click";

	public bool isPlaySeClick = true;

	public override bool Press()
	{
		// A disabled button plays no click sound, but base.Press still runs and decides the
		// result.
		if (controlIsEnabled && isPlaySeClick) {
			Sound.PlaySe(DEFAULT_SE_CLICK);
		}
		return base.Press();
	}
}
