/*
 * Drives the program's entry point with the console streams swapped for string readers and
 * writers, then checks its exit code, what it prints and the order in which a probe component's
 * callbacks and coroutine run. Other tests check that a missing team makes the Match scene refuse
 * to start, and check small lookups for status numbers and avatar part names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using Network;
using PlayerAvatar;
using UnityEngine;
using Xunit;

public class StartTests : HostTest
{
	public class Probe : MonoBehaviour
	{
		/// <summary>
		/// Static, so it keeps entries between tests and must be cleared before each run.
		/// </summary>
		public static List<string> Calls = new List<string>();
		void Awake() { Calls.Add("Awake"); }
		void OnEnable() { Calls.Add("OnEnable"); }
		/// <summary>
		/// The coroutine's first half runs inside Start, so "co1" comes straight after "Start";
		/// "co2" comes only after a later frame's Update has run.
		/// </summary>
		void Start() { Calls.Add("Start"); StartCoroutine(Routine()); }
		void Update() { Calls.Add("Update"); }
		IEnumerator Routine() { Calls.Add("co1"); yield return null; Calls.Add("co2"); }
		void OnDestroy() { Calls.Add("OnDestroy"); }
	}

	[Fact]
	public void TheProgramStartsBootRunsCommandsAndScriptsInUnitysOrder()
	{
		Probe.Calls.Clear();
		// Registers a scene factory so that "load Probe" builds one GameObject named probe that
		// carries the probe.
		Engine.Scenes["Probe"] = () => new GameObject("probe").AddComponent<Probe>();
		TextWriter stdout = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		// "frames 3" prints nothing. Output ends at the second "show" listing, so "load Boot"
		// after "quit" is never acted on.
		Console.SetIn(new StringReader("frames 3\nshow\nload Probe\nframes 2\nshow\nquit\nload Boot\n"));
		try {
			Assert.Equal(0, Program.Main(new[] { "Boot" }));
		}
		finally {
			Console.SetOut(stdout);
			// Reset to an empty reader so a later test never reads what is left of this script.
			Console.SetIn(TextReader.Null);
		}
		Assert.Contains("scene Boot loaded; type help for commands\nNetwork\nBoot\nscene Probe\n", output.ToString());
		Assert.EndsWith("\nNetwork\nprobe\n", output.ToString());
		Assert.Equal(new[] { "Awake", "OnEnable", "Start", "co1", "Update", "co2", "Update" }, Probe.Calls);
		GameObject probe = GameObject.Find("probe");
		// Destroy is deferred: the object still compares non-null until the next Engine.Step, and
		// then its overloaded == reports null and OnDestroy is the last call.
		UnityEngine.Object.Destroy(probe);
		Assert.False(probe == null);
		Engine.Step();
		Assert.True(probe == null);
		Assert.Equal("OnDestroy", Probe.Calls.Last());
	}

	[Fact]
	public void WithNoServerTheMatchSceneIsRefused()
	{
		// With the server gone and the team data cleared, Main exits with 1 and writes the refusal
		// to stderr only.
		server.Dispose();
		GameStateManager.TeamData.UpdateData(null);
		TextWriter stderr = Console.Error;
		var output = new StringWriter();
		Console.SetError(output);
		try {
			Assert.Equal(1, Program.Main(new[] { "Match" }));
		}
		finally {
			Console.SetError(stderr);
		}
		Assert.Equal("the user's team was not fetched from the game server: the scene Match is refused\n", output.ToString());
	}

	[Fact]
	public void StatusNumbersMapToStatusCodes()
	{
		Assert.Equal(StatusCode.USER_NOT_FOUND, StatusCodeUtil.Change(6));
		// A number with no mapping falls back to UNKNOWN_ERROR.
		Assert.Equal(StatusCode.UNKNOWN_ERROR, StatusCodeUtil.Change(987654));
	}

	[Fact]
	public void AvatarPartsAndAnimationsNameThemselves()
	{
		// The player type picks the prefix, and the two placeholders take two-digit numbers.
		Assert.Equal("field_shirt_{0:d2}_{1:d2}", BodyPart.Shirt.GetNameFormat(PlayerType.FieldPlayer));
		Assert.Equal("keeper_shirt_{0:d2}_{1:d2}", BodyPart.Shirt.GetNameFormat(PlayerType.GoalKeeper));
		Assert.Equal(4, BodyPart.Shirt.GetMaterialIndex(PlayerType.FieldPlayer));
		Assert.Equal(-1, BodyPart.Gloves.GetMaterialIndex(PlayerType.FieldPlayer));
		Assert.Equal("head", MainPart.Head.GetIdnt());
		Assert.Equal("head{0:d3}", MainPart.Head.GetNameFormat());
		Assert.Equal("applauseGK", AnimationId.G_Applause.GetLabel());
	}
}
