// Part of the game server stand-in: the status numbers the inbox's replies carry.
namespace GameServer
{
	public static partial class Codes
	{
		public const int NOT_ENOUGH_GAME_POINT = 44;
		public const int USER_BOX_ITEM_NOT_FOUND = 60;
		public const int USER_BOX_RAISED_LEVEL = 62;
		public const int ITEM_CANNOT_SELL = 94;
		public const int ITEM_CANNOT_GIFT_STATE = 96;
	}
}
