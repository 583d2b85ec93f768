// Stand-in for the game's server (it cannot be had here): a small HTTP server on 127.0.0.1 that
// answers the commands the game's messages send, at the path of each Command's [Url]. No
// matchmaking and no other users.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
	public class Server : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		Thread thread;

		/// <summary>Handlers by command path: each takes the request body and returns the reply.</summary>
		public readonly Dictionary<string, Func<Dictionary<string, JsonElement>, object>> Handlers = new Dictionary<string, Func<Dictionary<string, JsonElement>, object>>();

		public int Port { get; private set; }

		public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

		/// <summary>Starts on the port given, or on a free loopback port for 0.</summary>
		public void Start(int port = 0)
		{
			Port = port != 0 ? port : FreePort();
			listener.Prefixes.Add(Url);
			listener.Start();
			thread = new Thread(Loop) { IsBackground = true };
			thread.Start();
		}

		static int FreePort()
		{
			var l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		void Loop()
		{
			while (listener.IsListening) {
				HttpListenerContext context;
				try {
					context = listener.GetContext();
				}
				catch (Exception) {
					return;
				}
				Answer(context);
			}
		}

		void Answer(HttpListenerContext context)
		{
			string path = context.Request.Url.AbsolutePath.Trim('/');
			string body = new StreamReader(context.Request.InputStream).ReadToEnd();
			object reply;
			lock (this) {
				Func<Dictionary<string, JsonElement>, object> handler;
				if (!Handlers.TryGetValue(path, out handler)) {
					reply = Status(5);
				}
				else {
					var request = string.IsNullOrEmpty(body) ? new Dictionary<string, JsonElement>()
						: JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(body);
					reply = handler(request);
				}
			}
			byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply));
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		/// <summary>A reply with only a status number (0 is success).</summary>
		public static Dictionary<string, object> Status(int code)
		{
			return new Dictionary<string, object> { { "status", code } };
		}

		public void Dispose()
		{
			listener.Close();
		}

		public static void Main(string[] args)
		{
			var server = new Server();
			server.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
			Console.WriteLine("game server stand-in on " + server.Url);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
