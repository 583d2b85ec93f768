using System;
using System.Linq;
using GameServer;
using Host;
using Network;
using PlayerAvatar;
using UnityEngine;
using Xunit;

/// <summary>The new-player presentation in the host's PlayerGet scene, for the user fetched from the server stand-in.</summary>
public class PlayerGetTests : IDisposable
{
	readonly Server server = new Server();

	public PlayerGetTests()
	{
		server.Start();
		Environment.SetEnvironmentVariable(Message.SERVER_URL_SETTING, server.Url);
		Engine.Reset();
		Shell.Setup();
		Shell.Start("PlayerGet");
	}

	public void Dispose()
	{
		server.Dispose();
		Environment.SetEnvironmentVariable(Message.SERVER_URL_SETTING, null);
	}

	static GameObject Obj(string name) { return Engine.SceneObjects.First(g => g.name == name); }

	static bool Shown(string name) { return Obj(name).activeInHierarchy; }

	static int Stars() { return Obj("Stars").transform.childCount; }

	[Fact]
	public void ThePresentationRunsItsTenStepsToTheTouchPrompt()
	{
		Assert.Equal("presenting Kenji Sato", Shell.Execute("present 12"));
		Engine.Step(400);
		Assert.True(Shown("TouchMessage"));
		Assert.False(Shown("SkipButton"));
		Assert.Equal("(0.0, 0.0, 32.0)", Obj("Player").transform.position.ToString());
		Assert.True(Obj("Player").GetComponent<Animation>().IsPlaying(AnimationId.C_Select.GetLabel()));
		Assert.Equal(new[] { "body01", "head002", "hair001" }, Obj("Player").transform.Cast<Transform>().Skip(2).Select(t => t.name));
		Assert.Equal("Kenji Sato", Obj("Name").GetComponent<Label>().Text);
		Assert.Equal(4, Stars());
		Assert.Equal(new[] { false, true, true }, new[] { "Particle0", "Particle1", "Particle2" }.Select(Shown));
	}

	[Fact]
	public void SkipSnapsEverythingToTheFinalPose()
	{
		Shell.Execute("present 13");
		Engine.Step(30);
		Assert.Equal("tapped SkipButton", Shell.Execute("tap SkipButton"));
		Engine.Step(2);
		Assert.Equal("(0.0, 0.0, 32.0)", Obj("Player").transform.position.ToString());
		Assert.Equal("(0.0, 1.5, 36.0)", Obj("Main Camera").transform.position.ToString());
		Assert.Equal(0f, Obj("Fade").renderer.material.color.a);
		Assert.True(Shown("TouchMessage") && Shown("GetMessage") && Shown("Particle0"));
	}

	[Fact]
	public void ATapEndsThePresentationOnlyAtTheLastStep()
	{
		var scene = UnityEngine.Object.FindObjectOfType<PlayerGetScene>();
		int result = -1;
		Assert.True(scene.StartAction(PcFootballerDataManager.Get(101), GameStateManager.UserData.Value.field_uniform, (s, r) => result = r));
		Assert.False(Shown("ScreenCover"));
		Shell.Execute("tap ScreenButton");
		Assert.Equal(-1, result);
		Engine.Step(400);
		Shell.Execute("tap ScreenButton");
		Assert.Equal(0, result);
		Assert.True(Shown("ScreenCover"));
	}

	[Fact]
	public void NothingToPresentStartsNothing()
	{
		Assert.Equal("nothing to present", Shell.Execute("present 99"));
		Engine.Step(100);
		Assert.Equal("(0.0, 0.0, 0.0)", Obj("Player").transform.position.ToString());
		Assert.Null(Obj("Player").GetComponent<Animation>());
		Assert.True(Shown("SkipButton"));
	}

	[Fact]
	public void ANewPresentationReplacesTheEarlierStars()
	{
		Shell.Execute("present 13");
		Shell.Execute("tap SkipButton");
		Shell.Execute("present 11");
		Engine.Step();
		Assert.Equal(2, Stars());
	}
}
