// Stand-in for UnityEngine.WWW (Unity cannot be had here): real HTTP to the URL it is given; a
// coroutine that yields it resumes once the reply is in.
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task task;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, byte[] postData)
		{
			this.url = url;
			task = Run(url, postData);
		}

		async Task Run(string url, byte[] postData)
		{
			try {
				var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null) {
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/json");
				}
				HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false);
				text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (System.Exception e) {
				error = e.Message;
			}
		}

		public string url { get; private set; }

		public bool isDone { get { return task.IsCompleted; } }

		public string text { get; private set; }

		public string error { get; private set; }
	}
}
