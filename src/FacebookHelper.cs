/// <summary>
/// Facebook への投稿。結果は TYPE (何をしたか)、成否、エラー文で返る。
/// </summary>
public static class FacebookHelper
{
	/// <summary>
	/// The Callback's first argument is always FB_POST, its only member, since FacebookFeedMessage
	/// is the only method here that reports a result.
	/// </summary>
	public enum TYPE
	{
		FB_POST,
	}

	public delegate void Callback(TYPE _type, bool _success, string _error);

	public static bool IsFacebookLogin()
	{
		return Facebook.IsLoggedIn;
	}

	/// <summary>
	/// 結果を待たずに投稿する。
	/// </summary>
	public static void FacebookPostMessage(string message, string link, string picture, string caption)
	{
		Facebook.Post(message, link, picture, caption, null);
	}

	/// <summary>
	/// フィードに投稿し、結果を callback に返す。
	/// </summary>
	public static void FacebookFeedMessage(string message, Callback callback)
	{
		// Link, picture and caption are left empty, and Post's success and error are passed
		// through unchanged with FB_POST added.
		Facebook.Post(message, string.Empty, string.Empty, string.Empty, (success, error) => callback(TYPE.FB_POST, success, error));
	}
}
