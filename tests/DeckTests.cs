/*
 * Drives the TeamEntry scene through shell commands and checks what its deck limits decide. Run
 * picks a cup, night cup or legend mission, swaps slots or changes the formation; the check
 * commands answer with a check's name and its result, and the first failing limit shows in a
 * dialog. Saving a legend formation waits for the game server's reply, after which the client's
 * and the server's formation ids are compared.
 */
using System.Linq;
using GameServer;
using Host;
using UnityEngine;
using Xunit;

/// <summary>The deck limits on the host's TeamEntry scene, with the user's team from the test's game server stand-in.</summary>
public class DeckTests : HostTest
{
	/// <summary>
	/// xUnit makes a new instance for each test, so each test starts from a newly started TeamEntry
	/// scene.
	/// </summary>
	public DeckTests()
	{
		Shell.Start("TeamEntry");
	}

	static string LegendDialog()
	{
		// The last match in Engine.SceneObjects is read, so when more than one such label exists
		// the one listed last wins; null when there is none.
		GameObject text = Engine.SceneObjects.LastOrDefault(g => Shell.PathOf(g) == "LegendDialog/Text");
		return text == null ? null : text.GetComponent<Label>().text;
	}

	const string SAVE_IT = "The formation has been changed.\nSave it?";

	/// <summary>Runs frames until the next legend dialog shows (the server's reply has come).</summary>
	static string LegendDialogAfterReply()
	{
		// Null counts as the save prompt, so frames keep running while no legend dialog exists and
		// while the prompt still shows; only another text, such as the reply's message, ends the
		// wait.
		Until(() => (LegendDialog() ?? SAVE_IT) != SAVE_IT);
		return LegendDialog();
	}

	static string Cost() { return Text("Cost"); }

	[Fact]
	public void ACheckPassesOrShowsTheFirstFailingLimit()
	{
		Run("cup 1");
		Assert.Equal("IsLimitCheck True", Run("check"));
		Assert.Null(Dialog());
		Run("cup 2");
		Assert.Equal("IsLimitCheck False", Run("check"));
		Assert.Equal("The team costs more than 40.", Dialog());
		Run("legend 1 1");
		Assert.Equal("IsLimitCheck False", Run("check"));
		Assert.Equal("Clear the mission conditions:\n・Play in 4-3-3\n・Deck cost 50 or less", LegendDialog());
	}

	[Fact]
	public void TheCostLabelShowsTheTeamsCostAgainstTheCap()
	{
		Run("cup 1");
		// One frame runs before the label is read; the swap of slots 15 and 4 then raises the cost
		// from 47 to 52, past the cap of 50.
		Run("frames 1");
		Assert.Equal("47/50", Cost());
		Run("swap 15 4");
		Run("frames 1");
		Assert.Equal("52/50", Cost());
	}

	[Fact]
	public void TheCaptainBonusFollowsAFormationChange()
	{
		Run("swap 4 8");
		Run("formation 2");
		// The captain, now in slot 8, is a side attacker in formation 2: his +3 goes to the midfield, no longer to the forwards.
		string players = Run("players");
		Assert.Contains("Yuto Hara (Central Midfielder) stats 58 48 50 68 70 55 52 55 75 62 bonus 6 0 0 14 14 6 0 0 12 ", players);
		Assert.Contains("Jonas Keller (Center Forward) stats 70 66 74 48 56 32 64 62 58 50 bonus 5 7 6 0 0 0 0 6 0 ", players);
	}

	[Fact]
	public void TheLegendCapCountsTheTeamsLegends()
	{
		Run("legend 1 1");
		Assert.Equal("IsLegendMaxCheck True", Run("legendmax"));
		Run("swap 15 4");
		Assert.Equal("IsLegendMaxCheck False", Run("legendmax"));
		Assert.Equal("Up to 2 legend players can enter.", Dialog());
	}

	[Fact]
	public void AChangedLegendFormationIsSavedOrTheMatchStarts()
	{
		// Cleared first so the last assertion proves that No on the second save prompt is what
		// starts the match.
		GameStateManager.IsStartGame = false;
		Run("legend 1 1");
		Run("formation 2");
		Assert.Equal("IsLimitCheck True", Run("check"));
		Assert.Equal("SaveLegendFormationId False", Run("saveformation"));
		Run("tap LegendDialog/Yes");
		Assert.Equal("The formation has been saved.", LegendDialogAfterReply());
		Assert.Equal(2, GameStateManager.LegendTeamData.Value.formation_id);
		Assert.Equal(2, State.Num(server.State.legend_user_team, "formation_id"));
		Assert.Equal("SaveLegendFormationId True", Run("saveformation"));

		Run("formation 1");
		Run("check");
		Run("saveformation");
		Run("tap LegendDialog/No");
		Assert.True(GameStateManager.IsStartGame);
	}

	[Fact]
	public void SavingALegendFormationOutsideTheMissionShowsTheError()
	{
		Run("legend 1 2");
		Run("formation 2");
		Run("check");
		Run("tap LegendDialog/Ok");
		Run("saveformation");
		Run("tap LegendDialog/Yes");
		Assert.Equal("You have not entered this legend mission.", LegendDialogAfterReply());
		Assert.Null(server.State.legend_user_team);
	}

	[Fact]
	public void ALimitWrittenBehindItsPropertyFailsTheCheck()
	{
		Run("nightcup 1");
		// The field is written directly on the scene's DeckLimitHolder; the check then fails as
		// invalid team data rather than on a named limit.
		UnityEngine.Object.FindObjectOfType<TeamPart.DeckLimitHolder>().deckLimit._max_duplicated_footballer = 5;
		Assert.Equal("IsLimitCheck False", Run("check"));
		Assert.Equal("The team data is invalid.", Dialog());
	}

	[Fact]
	public void CupRulesCountTheStartersNationalityAndTheNightCupsCondition()
	{
		Run("cup 3");
		Assert.Equal("IsLimitCheck False", Run("check"));
		Assert.Equal("Only Japan players, and up to 2 others, can enter.", Dialog());
		Run("nightcup 1");
		Assert.Equal("IsLimitCheck False", Run("check"));
		Assert.Equal("Night cup 1 takes at most one rarity 6 player.", Dialog());
	}
}
