/*
 * Tests the PlayerGet scene's presentation of a newly got footballer. The `present` command starts
 * it for a user footballer id, and frames are stepped to move it forward. The skip button jumps to
 * the final pose. A screen tap ends the presentation only at its last step, through the callback
 * passed to `StartAction`.
 */
using System.Linq;
using Host;
using PlayerAvatar;
using UnityEngine;
using Xunit;

/// <summary>The new-player presentation in the host's PlayerGet scene, for the user fetched from the server stand-in.</summary>
public class PlayerGetTests : HostTest
{
	public PlayerGetTests()
	{
		Shell.Start("PlayerGet");
	}

	static bool Shown(string name) { return Find(name) != null; }

	static int Stars() { return Engine.SceneObjects.First(g => g.name == "Stars").transform.childCount; }

	[Fact]
	public void ThePresentationRunsItsTenStepsToTheTouchPrompt()
	{
		Assert.Equal("presenting Kenji Sato", Run("present 12"));
		// 400 frames are enough to reach the last step: the touch prompt is shown and the skip
		// button is gone.
		Engine.Step(400);
		Assert.True(Shown("TouchMessage"));
		Assert.False(Shown("SkipButton"));
		Assert.Equal("(0.0, 0.0, 32.0)", Find("Player").transform.position.ToString());
		Assert.True(Find("Player").GetComponent<Animation>().IsPlaying(AnimationId.C_Select.GetLabel()));
		Assert.Equal(new[] { "body01", "head002", "hair001" }, Find("Player").transform.Cast<Transform>().Skip(2).Select(t => t.name));
		Assert.Equal("Kenji Sato", Find("Name").GetComponent<Label>().Text);
		Assert.Equal(4, Stars());
		// Particle0 is off at this point, while the other two are on.
		Assert.Equal(new[] { false, true, true }, new[] { "Particle0", "Particle1", "Particle2" }.Select(Shown));
	}

	[Fact]
	public void SkipSnapsEverythingToTheFinalPose()
	{
		Run("present 13");
		Engine.Step(30);
		Assert.Equal("tapped SkipButton", Run("tap SkipButton"));
		Engine.Step(2);
		Assert.Equal("(0.0, 0.0, 32.0)", Find("Player").transform.position.ToString());
		Assert.Equal("(0.0, 1.5, 36.0)", Find("Main Camera").transform.position.ToString());
		Assert.Equal(0f, Find("Fade").renderer.material.color.a);
		Assert.True(Shown("TouchMessage") && Shown("GetMessage") && Shown("Particle0"));
	}

	[Fact]
	public void ATapEndsThePresentationOnlyAtTheLastStep()
	{
		var scene = UnityEngine.Object.FindObjectOfType<PlayerGetScene>();
		int result = -1;
		// The callback keeps -1 through an early tap. At the last step a tap passes 0 and shows
		// the screen cover.
		Assert.True(scene.StartAction(PcFootballerDataManager.Get(101), GameStateManager.UserData.Value.field_uniform, (s, r) => result = r));
		Assert.False(Shown("ScreenCover"));
		Run("tap ScreenButton");
		Assert.Equal(-1, result);
		Engine.Step(400);
		Run("tap ScreenButton");
		Assert.Equal(0, result);
		Assert.True(Shown("ScreenCover"));
	}

	[Fact]
	public void NothingToPresentStartsNothing()
	{
		// Id 99 is not owned, so nothing starts: the player stays at the origin with no animation.
		Assert.Equal("nothing to present", Run("present 99"));
		Engine.Step(100);
		Assert.Equal("(0.0, 0.0, 0.0)", Find("Player").transform.position.ToString());
		Assert.Null(Find("Player").GetComponent<Animation>());
		Assert.True(Shown("SkipButton"));
	}

	[Fact]
	public void ANewPresentationReplacesTheEarlierStars()
	{
		Run("present 13");
		Run("tap SkipButton");
		// Stars are rebuilt for each presentation, so there are 2 rather than the earlier count
		// plus 2. Skip and all particles are reset too.
		Run("present 11");
		Engine.Step();
		Assert.Equal(2, Stars());
		Assert.True(Shown("SkipButton"));
		Assert.Equal(new[] { false, false, false }, new[] { "Particle0", "Particle1", "Particle2" }.Select(Shown));
	}
}
