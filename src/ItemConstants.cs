/// <summary>
/// アイテム画面まわりの定数。
/// </summary>
public static class ItemConstants
{
	/// <summary>
	/// タブを切り替えたときの効果音。
	/// </summary>
	public const string SE_ITEM_TAB_CHANGE = "se_tab_change";
}
