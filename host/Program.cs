using System;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// dotnet run --project host -- [Scene]: sets the game up, loads the scene, then reads commands from
	/// standard input until quit or the end of input.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string scene = args.Length > 0 ? args[0] : "Boot";
			Shell.Setup();
			if (!Engine.Scenes.ContainsKey(scene)) {
				Console.Error.WriteLine("unknown scene " + scene + "; scenes: " + string.Join(", ", Engine.Scenes.Keys));
				return 2;
			}
			try {
				Shell.Start(scene);
			}
			catch (InvalidOperationException e) {
				Console.Error.WriteLine(e.Message);
				return 1;
			}
			Console.WriteLine("scene " + Application.loadedLevelName + " loaded; type help for commands");
			string line;
			while ((line = Console.ReadLine()) != null) {
				if (line.Trim() == "quit") break;
				string output = Shell.Execute(line);
				if (output.Length > 0) Console.WriteLine(output);
			}
			return 0;
		}
	}
}
