// Part of the game server stand-in: the status numbers its replies carry (the game reads them as
// Network.StatusCode). Each area adds the ones it answers in its own piece.
namespace GameServer
{
	public static partial class Codes
	{
		public const int Success = 0;
		public const int UNKNOWN_ERROR = 1;
		public const int INVALID_JSON = 2;
		public const int INVALID_REQUEST_PARAMETER = 5;
		public const int USER_FOOTBALLER_NOT_FOUND = 8;
		public const int ALREADY_FRIEND = 20;
		public const int NOT_FRIEND = 21;
		public const int ITEM_CANNOT_BE_USED = 91;
		public const int ITEM_COUNT_NOT_ENOUGH = 92;
		public const int ITEM_NEED_NOT_BE_USED = 93;
		public const int USE_ITEM_FOOTBALLER_MAX_LEVEL = 201;
		public const int USE_ITEM_FOOTBALLER_NO_STATUS_BONUS = 202;
		public const int PLAYPARK_TRANSACTION_ID_ALREADY_USED = 100160;
		public const int PLAYPARK_TRANSACTION_ID_NOT_FOUND = 100161;
		public const int VERIFY_PLAYPARK_TRANSACTION_FAILED = 100163;
	}
}
