// Part of the game server stand-in: the status numbers its replies carry (the game reads them as
// Network.StatusCode).
namespace GameServer
{
	public static class Codes
	{
		public const int Success = 0;
		public const int UNKNOWN_ERROR = 1;
		public const int INVALID_JSON = 2;
		public const int INVALID_REQUEST_PARAMETER = 5;
		public const int USER_FOOTBALLER_NOT_FOUND = 8;
		public const int TOO_MANY_USER_FOOTBALLERS = 13;
		public const int HAS_SAME_FOOTBALLER = 17;
		public const int ALREADY_FRIEND = 20;
		public const int NOT_FRIEND = 21;
		public const int NOT_ENOUGH_GAME_POINT = 44;
		public const int HAS_SAME_BARCODE_FOOTBALLER = 50;
		public const int USER_BOX_ITEM_NOT_FOUND = 60;
		public const int USER_BOX_RAISED_LEVEL = 62;
		public const int ITEM_CANNOT_BE_USED = 91;
		public const int ITEM_COUNT_NOT_ENOUGH = 92;
		public const int ITEM_NEED_NOT_BE_USED = 93;
		public const int ITEM_CANNOT_SELL = 94;
		public const int ITEM_CANNOT_GIFT_STATE = 96;
		public const int USE_ITEM_FOOTBALLER_MAX_LEVEL = 201;
		public const int USE_ITEM_FOOTBALLER_NO_STATUS_BONUS = 202;
		public const int GACHA_NG_DIFF_BFB_POINT = 421;
		public const int GACHA_NG_DIFF_CLUB_MOMEY = 422;
		public const int GACHA_NG_DIFF_FRIEND_POINT = 423;
		public const int LEGEND_NOT_PARTICIPATION = 2004;
		public const int GACHA_NOT_ACTIVE = 100150;
		public const int PLAYPARK_TRANSACTION_ID_ALREADY_USED = 100160;
		public const int PLAYPARK_TRANSACTION_ID_NOT_FOUND = 100161;
		public const int VERIFY_PLAYPARK_TRANSACTION_FAILED = 100163;
	}
}
