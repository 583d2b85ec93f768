/// <summary>
/// アイテムの種類。
/// </summary>
public enum ItemCategoryId
{
	/// <summary>
	/// JsonHelper maps numeric category ids onto these members by value, so each number must stay
	/// as it is.
	/// </summary>
	FRIEND_POINT = 1,
	BFB_POINT = 2,
	CLUB_MONEY = 3,
	GACHA_LOW = 4,
	GACHA_MID = 5,
	GACHA_HIG = 6,
}
