using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// A part of the host: registers its scene builders, its commands and what `show` prints for its
	/// components. Each part is found and registered once by Setup.
	/// </summary>
	public interface IHostPart
	{
		void Register();
	}

	/// <summary>
	/// The host's commands: where Unity and the player's finger stand.
	/// </summary>
	public static class Shell
	{
		/// <summary>Commands by name; each takes the words after the name and returns what it prints.</summary>
		public static readonly Dictionary<string, Func<string[], string>> Commands = new Dictionary<string, Func<string[], string>>();

		/// <summary>Describe a component for `show`, or return null.</summary>
		public static readonly List<Func<Component, string>> Describers = new List<Func<Component, string>>();

		/// <summary>Press what a GameObject holds (a button); true when something was pressed.</summary>
		public static readonly List<Func<GameObject, bool>> Tappers = new List<Func<GameObject, bool>>();

		/// <summary>Run before a scene is first loaded (master data, the user's state).</summary>
		public static readonly List<Action> StartSteps = new List<Action>();

		static bool setUp;

		public static void Setup()
		{
			if (setUp) return;
			setUp = true;
			Engine.Scenes["Boot"] = () => new GameObject("Boot");
			Commands["help"] = a => "commands: " + string.Join(", ", Commands.Keys.OrderBy(k => k)) + ", quit";
			Commands["frames"] = a => { Engine.Step(a.Length > 0 ? int.Parse(a[0]) : 1); return ""; };
			Commands["wait"] = a => { Until(() => false, (a.Length > 0 ? int.Parse(a[0]) : 300) / 1000.0); return ""; };
			Commands["show"] = a => Show();
			Commands["tap"] = a => Tap(string.Join(" ", a));
			Commands["load"] = a => { Application.LoadLevel(a[0]); return "scene " + Application.loadedLevelName; };
			foreach (Type t in typeof(Shell).Assembly.GetTypes().Where(t => typeof(IHostPart).IsAssignableFrom(t) && !t.IsInterface).OrderBy(t => t.Name)) {
				((IHostPart)Activator.CreateInstance(t)).Register();
			}
			// A player's taps are frames apart: one frame runs after each.
			foreach (string name in new[] { "tap", "select", "rowtap", "answer" }) {
				Func<string[], string> command = Commands[name];
				Commands[name] = a => { string output = command(a); Engine.Step(); return output; };
			}
		}

		/// <summary>Runs the start steps, then loads the first scene.</summary>
		public static void Start(string scene)
		{
			foreach (Action step in StartSteps) step();
			Application.LoadLevel(scene);
		}

		/// <summary>Runs frames until done holds or the seconds have passed (the game server answers on its own thread); then whether done holds.</summary>
		public static bool Until(Func<bool> done, double seconds)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			while (!done() && clock.Elapsed.TotalSeconds < seconds) {
				Engine.Step();
				System.Threading.Thread.Sleep(1);
			}
			return done();
		}

		public static string Execute(string line)
		{
			string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return "";
			if (!Commands.TryGetValue(words[0], out var command)) return "unknown command " + words[0] + "; type help";
			try {
				return command(words.Skip(1).ToArray());
			}
			catch (Exception e) {
				return "error: " + e.Message;
			}
		}

		public static string PathOf(GameObject go)
		{
			return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
		}

		/// <summary>Each active GameObject by its path, with what its components show.</summary>
		public static string Show()
		{
			var sb = new StringBuilder();
			foreach (GameObject go in Engine.SceneObjects.Where(g => g.activeInHierarchy)) {
				sb.Append(PathOf(go));
				foreach (Component c in go.GetComponents(typeof(Component))) {
					foreach (var describe in Describers) {
						string text = describe(c);
						if (text != null) sb.Append("  ").Append(text);
					}
				}
				sb.AppendLine();
			}
			return sb.ToString().TrimEnd();
		}

		/// <summary>The first active object of that name (or path), or null.</summary>
		public static GameObject Find(string name)
		{
			return Engine.SceneObjects.FirstOrDefault(g => g.activeInHierarchy && (g.name == name || PathOf(g) == name));
		}

		/// <summary>Presses the active button of that name (or path).</summary>
		public static string Tap(string name)
		{
			GameObject go = Find(name);
			if (go == null) return "no active object " + name;
			foreach (var tap in Tappers) if (tap(go)) return "tapped " + PathOf(go);
			return name + " is not a button";
		}
	}
}
