using System;
using System.IO;
using System.Linq;
using GameServer;
using Host;
using Network;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What each test starts from: its own game server stand-in on a free loopback port, named by the server
/// URL setting; an empty persistent data folder of its own; an empty engine; the host set up; a fixed seed.
/// </summary>
public abstract class HostTest : IDisposable
{
	protected readonly Server server = new Server();
	readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected HostTest()
	{
		server.Start();
		Environment.SetEnvironmentVariable(Message.SERVER_URL_SETTING, server.Url);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
		Engine.Reset();
		Shell.Setup();
		UnityEngine.Random.seed = 0;
		Facebook.IsLoggedIn = false;
		GameStateManager.IsFirstBonus = false;
	}

	public void Dispose()
	{
		server.Dispose();
		Environment.SetEnvironmentVariable(Message.SERVER_URL_SETTING, null);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}

	protected static string Run(string command) { return Shell.Execute(command); }

	/// <summary>Runs frames until the condition holds (the server answers on its own thread), then one more.</summary>
	protected static void Until(Func<bool> condition)
	{
		Assert.True(Shell.Until(condition, 5), "timed out");
		Engine.Step();
	}

	/// <summary>The active object with that path (or name), or null.</summary>
	protected static GameObject Find(string path)
	{
		return Shell.Find(path);
	}

	protected static string Text(string path) { return Find(path).GetComponent<Label>().text; }

	/// <summary>The newest dialog's message, or null.</summary>
	protected static string Dialog()
	{
		SystemDialog dialog = Engine.SceneObjects.Select(g => g.GetComponent<SystemDialog>()).LastOrDefault(d => d != null);
		return dialog == null ? null : dialog.message;
	}

	/// <summary>Waits for a dialog, answers it with that button and returns its message.</summary>
	protected static string Answer(string button)
	{
		Until(() => Dialog() != null);
		string message = Dialog();
		Run("answer " + button);
		Engine.Step();
		return message;
	}

	protected long User(string key) { return State.Num(server.State.user, key); }

	protected long Held(int itemId) { return State.Num(server.State.user["item_stacks"], itemId.ToString()); }
}
