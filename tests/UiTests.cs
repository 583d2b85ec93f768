/*
 * Loads host scenes, feeds them data through console commands or GameStateManager, and compares
 * each list row's label text, the printed scene tree or component state with what the game should
 * show. Lists are read through Texts, and the team-based scenes rely on GiveUserTeam having run
 * first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The small lists and widgets, each in a host scene that feeds it as its caller in the game would.</summary>
public class UiTests : HostTest
{
	/// <summary>
	/// Seeds owned footballers 101 to 104 with levels 10, 20, 30 and 40. 101 is goalkeeper, 102 and
	/// 103 are field players and 104 is the only substitute, so every owned footballer is in the
	/// team.
	/// </summary>
	static void GiveUserTeam()
	{
		var owned = new Dictionary<long, OwnedFootballerData>();
		for (int i = 1; i <= 4; i++) owned[100 + i] = new OwnedFootballerData { id = 100 + i, footballer_id = 100 + i, level = 10 * i };
		GameStateManager.OwnedFootballerData.UpdateData(owned);
		GameStateManager.TeamData.UpdateData(new TeamData { goalKeeper = 101, fieldPlayers = new long[] { 102, 103 }, subPlayers = new long[] { 104 } });
	}

	static string[] Texts(UIScrollList list)
	{
		// One string per row: the row's Label texts in child order, joined with spaces, e.g. "1
		// Kaito 9".
		return list.items.Select(i => string.Join(" ", i.gameObject.GetComponentsInChildren<Label>().Select(l => l.text))).ToArray();
	}

	[Fact]
	public void NightCupListsShowOneRowPerEntry()
	{
		Application.LoadLevel("NightCup");
		Run("nightresults [{\"opponent_name\":\"FC Aoba\",\"score\":2,\"opponent_score\":1},{\"opponent_name\":\"Minato United\",\"score\":0,\"opponent_score\":0}]");
		// The ranking rows are numbered 1 to 3 in the order the JSON lists them.
		Run("nightranking 1 [{\"user_name\":\"Kaito\",\"point\":9},{\"user_name\":\"Hana\",\"point\":7},{\"user_name\":\"Ren\",\"point\":4}]");
		Assert.Equal(new[] { "FC Aoba 2 - 1", "Minato United 0 - 0" }, Texts(Object.FindObjectOfType<NightCupMatchListGenerator>().list));
		Assert.Equal(new[] { "1 Kaito 9", "2 Hana 7", "3 Ren 4" }, Texts(Object.FindObjectOfType<NightCupRecordListGenerator>().list));
	}

	[Fact]
	public void PlayerListShowsTheSliceThenCallsBack()
	{
		GiveUserTeam();
		Application.LoadLevel("PlayerList");
		var generator = Object.FindObjectOfType<PlayerListGenerator>();
		bool ready = false;
		generator.setupListCallback = () => ready = true;
		// The network-access flag stays set until the list is built. After three steps the
		// callback has fired and the rows are the Lv20 and Lv30 footballers, the second and third
		// of the four.
		Run("playerlist 1 2");
		Assert.True(DialogManager.Instance.IsNetworkAccess);
		Engine.Step(3);
		Assert.True(ready);
		Assert.False(DialogManager.Instance.IsNetworkAccess);
		Assert.Equal(new[] { "Kenji Sato Lv20", "Daiki Ito Lv30" }, Texts(generator.list));
	}

	[Fact]
	public void SelfTrainingListsHoldLabelsAndMembers()
	{
		GiveUserTeam();
		Application.LoadLevel("SelfTraining");
		Assert.Equal(new[] { "Starting eleven", "Taro Yamada Lv10", "Kenji Sato Lv20", "Daiki Ito Lv30", "Substitutes", "Shun Kato Lv40" },
			Texts(Object.FindObjectOfType<SelfTrainingMemberList>().list));
		// Every owned footballer is in the team, so the reserve list holds only its heading and a
		// placeholder row.
		Assert.Equal(new[] { "Reserves", "No footballers" }, Texts(Object.FindObjectOfType<SelfTrainingReserveList>().list));
	}

	[Fact]
	public void SaleOffersClubMoneyAndTheSellItemAndConfirmsAPick()
	{
		Application.LoadLevel("SaleItem");
		// Footballer 102 has a sell item, so Row1 offers it beside the money row, and Confirm
		// stays hidden until a check box is picked.
		Run("sale 102 500");
		Assert.Contains("SaleItem/Row0/Info  \"Club moneyx500\"", Run("show"));
		Assert.Contains("SaleItem/Row1/Info  \"Bronze ticketx2\"", Run("show"));
		Assert.Null(Find("SaleItem/Confirm"));
		Assert.Equal("tapped SaleItem/Row1/CheckBox", Run("tap SaleItem/Row1/CheckBox"));
		Assert.Equal(1, Object.FindObjectOfType<PanelSelectSaleItem>().CheckBoxIndex);
		Assert.Contains("SaleItem/Row1/CheckBox  check DONE", Run("show"));
		Assert.NotNull(Find("SaleItem/Confirm"));

		Application.LoadLevel("SaleItem");
		// Footballer 101 has no sell item, so only the money row exists, OnlySaleInPrice is set
		// and Confirm shows at once.
		Run("sale 101 300");
		Assert.Null(Find("SaleItem/Row1"));
		Assert.NotNull(Find("SaleItem/Confirm"));
		Assert.True(Object.FindObjectOfType<PanelSelectSaleItem>().OnlySaleInPrice);
		// The same panel set up again for a footballer with a sell item shows his row, and money can be picked.
		Run("sale 102 500");
		Assert.NotNull(Find("SaleItem/Row1"));
		Assert.Null(Find("SaleItem/Confirm"));
		Run("tap SaleItem/Row0/CheckBox");
		Assert.NotNull(Find("SaleItem/Confirm"));
	}

	[Fact]
	public void PlayerInformationTextFillsTheEightStatLabels()
	{
		Application.LoadLevel("PlayerInfo");
		string show = Run("show");
		// The goalkeeper label holds five stat names separated by newlines.
		Assert.Contains("PlayerInfo/GK_PARAMS  \"Jump\\nToughness\\nSaving\\nStamina\\nDefense\"", show);
		Assert.Contains("PlayerInfo/LEVEL_MAX  \"Lv MAX\"", show);
		// The static textData ends up with eight non-null entries once the scene has loaded.
		Assert.Equal(8, PlayerInformationText.textData.Count(t => t != null));
	}

	[Fact]
	public void TeamGirlLoaderPutsAPresentPictureOnTheMaterial()
	{
		Application.LoadLevel("Team");
		// After two steps the loader has set one of three pictures and removed itself from the
		// scene.
		Engine.Step(2);
		string picture = Find("Team/LoadingGirl").renderer.material.mainTexture.name;
		Assert.Contains(picture, new[] { "footballer_girl_fin1", "footballer_girl_fin2", "footballer_girl_fin3" });
		Assert.Null(Object.FindObjectOfType<TeamGirlLoader>());
	}

	[Fact]
	public void TeamHelpButtonStartsTheTeamTutorial()
	{
		Application.LoadLevel("Team");
		// Tapping help opens the team tutorial dialog, which the scene printout then shows.
		Run("tap HelpButton");
		Assert.Contains("Dialog  dialog Infomation: Pick your starting eleven", Run("show"));
	}
}
