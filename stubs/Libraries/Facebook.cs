// Stand-in for the Facebook SDK (the service cannot be had here): not logged in unless the host logs
// in; a post is printed on the console, and fails when not logged in.
using System;

public static class Facebook
{
	public static bool IsLoggedIn;

	/// <summary>Posts the message on the user's feed; done gets success and the error text.</summary>
	public static void Post(string message, string link, string picture, string caption, Action<bool, string> done)
	{
		if (!IsLoggedIn) {
			if (done != null) done(false, "not logged in");
			return;
		}
		Console.WriteLine("[Facebook] post: " + message + (string.IsNullOrEmpty(link) ? "" : " " + link));
		if (done != null) done(true, null);
	}
}
