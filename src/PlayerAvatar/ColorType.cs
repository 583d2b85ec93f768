/*
 * Named colors take 0 to 12; EtcStart is 30 and Kind 40.
 */
using PlayerAvatar;

namespace PlayerAvatar
{
	public enum ColorType
	{
		Red,
		Blue,
		Green,
		Yellow,
		White,
		Black,
		Purple,
		Orange,
		Aquamarine,
		Pink,
		NavyBlue,
		Gray,
		Gold,
		EtcStart = 30,
		Kind = 40
	}
}
