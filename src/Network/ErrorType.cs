/*
 * Network error kinds, from Non at 0, with Kind at 5 counting them.
 */
namespace Network
{
	public enum ErrorType
	{
		Non,
		Connect,
		Etc,
		Maintainance,
		Session,
		Kind
	}
}
