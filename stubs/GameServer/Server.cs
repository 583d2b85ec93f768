// Stand-in for the game's server (it cannot be had here): a small HTTP server on 127.0.0.1 that
// answers the commands the game's messages send, at the path of each Command's [Url], from one
// user's state (State, seeded from seed.json beside it). No matchmaking and no other users.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
	public class Server : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		Thread thread;

		/// <summary>The user's state the replies are computed from.</summary>
		public readonly State State;

		/// <summary>Handlers by command path: each takes the request and returns the reply.</summary>
		public readonly Dictionary<string, Func<Request, object>> Handlers = new Dictionary<string, Func<Request, object>>();

		public int Port { get; private set; }

		public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

		/// <summary>Loads the state from the seed file and takes every State method marked [Handler].</summary>
		public Server(string seedPath = null)
		{
			State = State.Load(seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
			foreach (MethodInfo m in typeof(State).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				HandlerAttribute h = m.GetCustomAttribute<HandlerAttribute>();
				if (h != null) Handlers[h.Path] = r => m.Invoke(State, new object[] { r });
			}
		}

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
				try {
					Answer(listener.GetContext());
				}
				catch (Exception) {
					// closed (Dispose) while waiting or answering, or the client went away
				}
			}
		}

		void Answer(HttpListenerContext context)
		{
			string path = context.Request.Url.AbsolutePath.Trim('/');
			string body = new StreamReader(context.Request.InputStream).ReadToEnd();
			object reply;
			lock (State) {
				Func<Request, object> handler;
				Request request = null;
				if (!Handlers.TryGetValue(path, out handler)) {
					reply = Status(Codes.INVALID_REQUEST_PARAMETER);
				}
				else if (!Request.TryParse(context.Request.QueryString, body, out request)) {
					reply = Status(Codes.INVALID_JSON);
				}
				else {
					try {
						reply = handler(request);
					}
					catch (Exception e) {
						Console.WriteLine("game server: " + path + " failed: " + (e.InnerException ?? e).Message);
						reply = Status(Codes.UNKNOWN_ERROR);
					}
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
			return new Dictionary<string, object> { { "status_code", code } };
		}

		public void Dispose()
		{
			listener.Close();
		}

		public static void Main(string[] args)
		{
			var server = new Server();
			server.Start(args.Length > 0 ? int.Parse(args[0]) : 8000);
			Console.WriteLine("game server stand-in on " + server.Url);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
