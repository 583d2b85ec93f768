using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class UiTests
{
	static void Load(string scene)
	{
		Engine.Reset();
		Shell.Setup();
		Application.LoadLevel(scene);
	}

	static void GiveUserTeam()
	{
		var owned = new Dictionary<long, OwnedFootballerData>();
		for (int i = 1; i <= 4; i++) owned[100 + i] = new OwnedFootballerData { id = 100 + i, footballer_id = 100 + i, level = 10 * i };
		GameStateManager.OwnedFootballerData.UpdateData(owned);
		GameStateManager.TeamData.UpdateData(new TeamData { goalKeeper = 101, fieldPlayers = new long[] { 102, 103 } });
	}

	static string[] Texts(UIScrollList list)
	{
		return list.items.Select(i => string.Join(" ", i.gameObject.GetComponentsInChildren<Label>().Select(l => l.text))).ToArray();
	}

	[Fact]
	public void NightCupListsShowOneRowPerEntry()
	{
		Load("NightCup");
		Assert.Equal(new[] { "FC Aoba 2 - 1", "Minato United 0 - 0" }, Texts(Object.FindObjectOfType<NightCupMatchListGenerator>().list));
		Assert.Equal(new[] { "1 Kaito 9", "2 Hana 7", "3 Ren 4" }, Texts(Object.FindObjectOfType<NightCupRecordListGenerator>().list));
	}

	[Fact]
	public void PlayerListShowsTheSliceThenCallsBack()
	{
		GiveUserTeam();
		Load("PlayerList");
		var generator = Object.FindObjectOfType<PlayerListGenerator>();
		bool ready = false;
		generator.setupListCallback = () => ready = true;
		Shell.Execute("playerlist 1 2");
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
		Load("SelfTraining");
		Assert.Equal(new[] { "Starting eleven", "Taro Yamada Lv10", "Kenji Sato Lv20", "Daiki Ito Lv30", "Substitutes" },
			Texts(Object.FindObjectOfType<SelfTrainingMemberList>().list));
		Assert.Equal(new[] { "Reserves", "Shun Kato Lv40" }, Texts(Object.FindObjectOfType<SelfTrainingReserveList>().list));
	}

	[Fact]
	public void SaleOffersClubMoneyAndTheSellItemAndConfirmsAPick()
	{
		Load("SaleItem");
		Shell.Execute("sale 102 500");
		Assert.Contains("SaleItem/Row0/Info  \"Club moneyx500\"", Shell.Execute("show"));
		Assert.Contains("SaleItem/Row1/Info  \"Bronze ticketx2\"", Shell.Execute("show"));
		Assert.Null(GameObject.Find("SaleItem/Confirm"));
		Assert.Equal("tapped SaleItem/Row1/CheckBox", Shell.Execute("tap SaleItem/Row1/CheckBox"));
		Assert.Equal(1, Object.FindObjectOfType<PanelSelectSaleItem>().CheckBoxIndex);
		Assert.Contains("SaleItem/Row1/CheckBox  check DONE", Shell.Execute("show"));
		Assert.NotNull(GameObject.Find("SaleItem/Confirm"));

		Load("SaleItem");
		Shell.Execute("sale 101 300");
		Assert.Null(GameObject.Find("SaleItem/Row1"));
		Assert.NotNull(GameObject.Find("SaleItem/Confirm"));
		Assert.True(Object.FindObjectOfType<PanelSelectSaleItem>().OnlySaleInPrice);
	}

	[Fact]
	public void PlayerInformationTextFillsTheEightStatLabels()
	{
		Load("PlayerInfo");
		string show = Shell.Execute("show");
		Assert.Contains("PlayerInfo/GK_PARAMS  \"Jump\\nToughness\\nSaving\\nStamina\\nDefense\"", show);
		Assert.Contains("PlayerInfo/LEVEL_MAX  \"Lv MAX\"", show);
		Assert.Equal(8, PlayerInformationText.textData.Count(t => t != null));
	}

	[Fact]
	public void TeamGirlLoaderPutsAPresentPictureOnTheMaterial()
	{
		Load("Team");
		Engine.Step(2);
		string picture = GameObject.Find("Team/LoadingGirl").renderer.material.mainTexture.name;
		Assert.Contains(picture, new[] { "footballer_girl_fin1", "footballer_girl_fin2", "footballer_girl_fin3" });
		Assert.Null(Object.FindObjectOfType<TeamGirlLoader>());
	}

	[Fact]
	public void TeamHelpButtonStartsTheTeamTutorial()
	{
		Load("Team");
		Shell.Execute("tap HelpButton");
		Assert.Contains("Dialog  dialog Infomation: Pick your starting eleven", Shell.Execute("show"));
		Assert.Equal("answered Ok", Shell.Execute("answer Ok"));
		Engine.Step();
		Assert.Equal("no dialog", Shell.Execute("answer Ok"));
	}

	[Fact]
	public void DialogAnswersReachTheCallbackAfterTheDelay()
	{
		Load("Team");
		var results = new List<int>();
		DialogManager.Instance.CallAppliDialog("Sure?", SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, (d, r) => results.Add(r), 0.1f);
		Assert.Equal("no dialog", Shell.Execute("answer Yes"));
		Engine.Step(5);
		Shell.Execute("answer No");
		DialogManager.Instance.CallAppliDialog("Sure?", SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, (d, r) => results.Add(r));
		Engine.Step();
		Shell.Execute("answer Yes");
		Assert.Equal(new[] { Dialog.RESULT_NO, Dialog.RESULT_YES }, results);
	}

	[Fact]
	public void EndingATutorialStepMovesOnlyFromThatStep()
	{
		GameStateManager.UserData.UpdateData(new UserData { tutorial = TutorialState.GACHAPON_PUSH_BUTTON_PLAY });
		TutorialManager.EndTutorialStateEasy(TutorialState.GACHAPON_PUSH_BUTTON_PREMIUM);
		Assert.True(TutorialManager.IsTutorialStateEasy(TutorialState.GACHAPON_PUSH_BUTTON_PLAY));
		TutorialManager.EndTutorialStateEasy(TutorialState.GACHAPON_PUSH_BUTTON_PLAY);
		Assert.True(TutorialManager.IsTutorialStateEasy(TutorialState.GACHAPON_PLAY_RESULT));
		GameStateManager.UserData.Value.tutorial = TutorialState.TUTORIAL_FINISH;
		TutorialManager.EndTutorialStateEasy(TutorialState.TUTORIAL_FINISH);
		Assert.Equal(TutorialState.COMPLETION, GameStateManager.UserData.Value.tutorial);
	}
}
