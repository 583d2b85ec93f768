/*
 * Tests how the Match scene puts the user's team on the pitch and works out each player's bonuses.
 * Each test's constructor starts the scene and steps it once so the players are in place. Players
 * are found by `positionID`. Slots 0 to 9 hold the field players, and 10 and up map to
 * `subPlayers[slot - 10]`. Several results are static fields of `FieldPlayer`, so a test that
 * changes them also changes what the next call returns.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// <summary>The host's Match scene: the user's team set up from the data the game server holds.</summary>
public class MatchTests : HostTest
{
	public MatchTests()
	{
		Shell.Start("Match");
		Engine.Step();
	}

	static Team PlayerTeam { get { return Find("PlayerTeam").GetComponent<Team>(); } }

	static FieldPlayer At(int slot) { return PlayerTeam.GetComponentsInChildren<FieldPlayer>().First(p => p.positionID == slot); }

	[Fact]
	public void CoachAndPartnerSystemsFollowTheMatchType()
	{
		// The static constants must hold their shipped values, or the bonus figures below change.
		Assert.Equal(0.1f, FieldPlayer.bonusRate);
		Assert.Equal(200f, FieldPlayer.tacticalBonusDenomi);
		// Each match type turns the captain, star, super-sub and nationality systems on or off;
		// the command prints the four flags.
		Assert.Equal("captain True star True supersub True nationality True", Run("matchtype OfficialLeague"));
		Assert.Equal("captain True star True supersub True nationality False", Run("matchtype FriendlyMatch"));
		// Both teams take their places again: Sho Kato (slot 2) loses the nationality bonus, 36 → 26.
		string shoKato = "2 Sho Kato (Side Back) stats 45 50 35 55 50 65 70 55 70 50 bonus 0 0 0 3 0 10 7 1 5 Total 521 PlayerPower 495 bonusTotal 26";
		Assert.Contains(shoKato, Run("players"));
		Assert.Contains(shoKato, Run("players opp"));
		Assert.Equal("captain False star False supersub False nationality True", Run("matchtype LegendMission"));
	}

	[Fact]
	public void PositioningGivesSlotBonusesAndABenchSlotZeroesThem()
	{
		// Shun Kato, centre back: heading 70, tactics 55, rate 0.4 → 8; the nationality bonus goes to the Japanese, not to him.
		Assert.Contains("0 Shun Kato (Center Back) stats 40 70 30 35 40 74 50 72 60 55 bonus 0 8 0 0 0 14 1 6 1 Total 501 PlayerPower 471 bonusTotal 30", Run("players"));
		FieldPlayer captain = At(4);
		Assert.Equal(51, captain.bonusTotal);
		// Slot 10 is a bench slot, so all bonuses drop to 0 and Total falls back to PlayerPower.
		captain.Positioning(10, false);
		Assert.Equal(0, captain.bonusTotal);
		Assert.Equal(captain.PlayerPower, captain.Total);
	}

	[Fact]
	public void BonusTotalsFromSavedDataMatchThePlayersOnThePitch()
	{
		TeamData team = GameStateManager.TeamData.Value;
		OwnedFootballerData mori = GameStateManager.OwnedFootballerData.Value[14];
		// Working the bonus out from the saved footballer and team for slot 0 has to give the same
		// figure as the player on the pitch.
		Assert.Equal(At(0).bonusTotal, FieldPlayer.GetBonusTotalPoint(mori, team, 0, 75));
		Assert.Equal(10, FieldPlayer.GetGKBonusTotalPoint(team, 1));
		// The nationality check updates static state. After the second call the bonus is 0 while
		// `_nationalityBonusID` stays at 2. The goalkeeper total then drops from 10 to 0 for the
		// same team.
		FieldPlayer.checkNationalityBonus(3, 2);
		Assert.Equal(2, FieldPlayer.nationalityBonus);
		FieldPlayer.checkNationalityBonus(1, 3);
		Assert.Equal(0, FieldPlayer.nationalityBonus);
		Assert.Equal(2, FieldPlayer._nationalityBonusID);
		Assert.Equal(0, FieldPlayer.GetGKBonusTotalPoint(team, 1));
	}

	[Fact]
	public void FlexiblePositionsPickTheirRoleFromSkillsAndStats()
	{
		// Paolo Greco (slot 7, side half) holds Technical Kick; Thiago Lima (slot 6) holds Sprint.
		Assert.Equal(FieldPlayer.SideHalfType.PlaceKicker, At(7).SelectSideHalfType());
		// Each flexible slot maps to a bonus id picked from the player's skills. A bench slot
		// gives -1.
		Assert.Equal(12, At(7).GetPositionBonusIdnt(7));
		Assert.Equal(4, At(6).GetPositionBonusIdnt(6));
		Assert.Equal(FieldPlayer.SideHalfType.PlaceKicker, FieldPlayer.SelectSideHalfType_Static(GameStateManager.OwnedFootballerData.Value[20]));
		// Jonas Keller holds Post Play: as a one-top (formation 2, slot 9) he plays centre forward.
		FieldPlayer keller = At(9);
		// Changing the formation to 2 makes slot 9 a one-top, which changes the bonus id it picks.
		keller.formationID = 2;
		Assert.Equal(8, keller.GetPositionBonusIdnt(9));
		Assert.Equal(FieldPlayer.OneTopType.Striker, FieldPlayer.SelectOneTopType_Static(GameStateManager.OwnedFootballerData.Value[12]));
		Assert.Equal(-1, keller.GetPositionBonusIdnt(10));
	}

	[Fact]
	public void SwappingPlayersUpdatesTheTeamAndTheBonuses()
	{
		FieldPlayer captain = At(4), sub = At(10);
		// The captain moves to the bench and loses the captaincy. The saved team's slot 4 now
		// holds the substitute's id, 22, and the label and the neighbour's bonus are updated.
		Run("swap 4 10");
		Team team = PlayerTeam;
		Assert.Same(sub.gameObject, team.fieldPlayers[4]);
		Assert.Same(captain.gameObject, team.subPlayers[0]);
		Assert.Equal(10, captain.positionID);
		Assert.Null(team.captainPlayerID);
		Assert.Equal(22, GameStateManager.TeamData.Value.fieldPlayers[4]);
		Assert.Equal("Ren Takagi", UnityEngine.Object.FindObjectOfType<TeamManager>().fieldPlayersLabel[4].text);
		Assert.Equal(37, At(5).bonusTotal);
		GoalKeeper benchKeeper = (GoalKeeper)team.subPlayers[4].GetComponent<Player>();
		// Swapping bench slots 10 and 14 exchanges `subPlayers[0]` and `subPlayers[4]`, so the
		// bench keeper moves to the first sub slot.
		Run("swap 10 14");
		Assert.Same(benchKeeper.gameObject, team.subPlayers[0]);
		Assert.Equal(14, captain.positionID);
		Assert.Contains("TeamManager/Sub0  \"Koji Yamada\"  picture position4", Run("show"));
	}

	[Fact]
	public void ChecksumsFailAfterAValueIsChangedBehindThem()
	{
		FieldPlayer fp = At(0);
		Assert.True(fp.Checksum());
		Assert.True(fp.BonusChecksum());
		Assert.True(FieldPlayer.BonusConstantChecksum());
		// Changing a stat without updating its checksum makes the check fail. The same holds for a
		// bonus and for the static threshold.
		fp.ShotPower++;
		Assert.False(fp.Checksum());
		fp.HeaderBonus++;
		Assert.False(fp.BonusChecksum());
		FieldPlayer._threshold = 0.5f;
		Assert.False(FieldPlayer.BonusConstantChecksum());
		// Puts the static threshold back to 0.2, so it holds no tampered value afterwards.
		FieldPlayer.threshold = 0.2f;
	}

	[Fact]
	public void ThePlayerCommandPrintsWhatIsSentTheChecksAndTheSavedTotals()
	{
		// The `player` command prints both exported payloads, then the three checks, then the
		// saved totals. A bench slot prints only its -1 bonus id.
		string sato = Run("player 8");
		Assert.StartsWith("GetFootballer {\"user_footballer_id\":12,\"footballer_id\":102,", sato);
		Assert.Contains("\nGetFootballerBonusData {\"user_footballer_id\":12,", sato);
		Assert.EndsWith("\nChecksum True BonusChecksum True BonusConstantChecksum True\nGetBonusTotalPoint 43 GetPositionBonusIdnt 8", sato);
		Assert.EndsWith("\nGetPositionBonusIdnt -1", Run("player 10"));
		Assert.Equal("GetGKBonusTotalPoint 0", Run("player GK"));
	}

	[Fact]
	public void PlayersExportTheirStatsAndBonusesForTheServer()
	{
		FieldPlayer fp = At(8);
		// The exported footballer carries the owned-footballer id, 12, and its stats. Its bonus
		// copy repeats the live bonuses, with the original total equal to the current one.
		FootballerData data = fp.GetFootballer();
		Assert.Equal(12, data.user_footballer_id);
		Assert.Equal(75, data.kick);
		Assert.Equal(78, data.finish);
		Assert.Equal(2, data.calculatePoint);
		FootballerBonusData bonus = fp.GetFootballerBonusData();
		Assert.Equal((int)Player.category.FW, bonus.position_type);
		Assert.Equal(fp.ShotBonus, bonus.shot_bonus_original);
		Assert.Equal(fp.bonusTotal, bonus.bonus_total);
		Assert.Equal(bonus.bonus_total, bonus.bonus_total_original);
	}
}
