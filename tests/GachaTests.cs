/*
 * Drives the Gachapon scene with shell commands against the test's game server and checks both
 * sides: the list, candidate and result panels the client shows, and the money, tickets,
 * footballers and histories the server holds. Tests shape server state first, such as fixing a
 * group's footballers to one id so a draw is known in advance. Replies arrive over frames, so
 * Until runs frames until the expected panel or dialog appears.
 */
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using GameServer;
using Host;
using UnityEngine;
using Xunit;

/// <summary>The gacha screen (the host's Gachapon scene) against the test's game server stand-in.</summary>
public class GachaTests : HostTest
{
	/// <summary>
	/// Found anew on each use rather than kept, so it reads whichever list the scene holds at that
	/// moment.
	/// </summary>
	static UIScrollList List { get { return Find("Gachapon/Category/GachaList").GetComponent<UIScrollList>(); } }

	void Open()
	{
		Shell.Start("Gachapon");
		// Frames run until the list exists and has rows, so the server's gachas are listed before
		// a test goes on.
		Until(() => Find("Gachapon/Category/GachaList") != null && List.Count > 0);
	}

	/// <summary>Picks the row and presses the candidate panel's draw button, a command after the other.</summary>
	void Draw(int row)
	{
		Run("select GachaList " + row);
		Assert.NotNull(Find("Gachapon/Candidate"));
		Run("tap Button_Start");
	}

	/// <summary>Runs the gachapon effect through to the result panel.</summary>
	void ToResult()
	{
		// Waits for the capsule of the draw effect, then for the result panel together with its
		// dialog, which tests answer before going on.
		Until(() => Find("Gachapon/Gachapon/Capsule") != null);
		Until(() => Find("Gachapon/Result") != null && Dialog() != null);
	}

	[Fact]
	public void OpeningListsEachOpenGachaWithItsPriceAndTheBalance()
	{
		Open();
		Assert.Equal(new[] { "GachListItem1", "GachListItem2", "GachListItem3", "GachListItem4", "GachListItem5", "ItemGachListItem1", "ItemGachListItem2" },
			List.items.Select(i => i.gameObject.name));
		Assert.Equal("Free today", Text("Gachapon/Category/GachaList/GachListItem1/Price"));
		Assert.Equal("First play 100 BFB", Text("Gachapon/Category/GachaList/GachListItem2/Price"));
		Assert.Equal("You have 3100", Text("Gachapon/Category/GachaList/GachListItem2/Remain"));
		Assert.Equal("You have 2 tickets", Text("Gachapon/Category/GachaList/GachListItem4/Remain"));
		Assert.Equal("Bonus: Bronze ticket x1", Text("Gachapon/Category/GachaList/ItemGachListItem2/PriceSub"));
	}

	[Fact]
	public void TheArrowsScrollTheListARowAtATime()
	{
		Open();
		Assert.Null(Find("Gachapon/Category/LeftArrow"));
		Run("tap RightArrow");
		Engine.Step();
		// One tap and one frame move the list a third of its range: about 0.334 with the added
		// 0.001, compared to three decimals.
		Assert.Equal(1f / 3 + 0.001f, List.ScrollPosition, 3);
		Assert.NotNull(Find("Gachapon/Category/LeftArrow"));
		Run("tap RightArrow");
		Run("tap RightArrow");
		Engine.Step();
		// The list clamps ScrollPosition to 0..1, so three taps end exactly at 1 and the right
		// arrow is gone.
		Assert.Equal(1f, List.ScrollPosition);
		Assert.Null(Find("Gachapon/Category/RightArrow"));
		Run("tap LeftArrow");
		Assert.Equal(2f / 3 - 0.001f, List.ScrollPosition, 3);
	}

	[Fact]
	public void PickingAGachaShowsItsCandidatesOneByOne()
	{
		Open();
		Run("select GachaList 1");
		Assert.Equal("gacha_large_icon_2", Find("Gachapon/Candidate/Banner").GetComponent<Renderer>().material.mainTexture.name);
		Assert.Equal("Carlos Mendes", Text("Gachapon/Candidate/Name"));
		Assert.Equal("Cannot be gifted", Text("Gachapon/Candidate/Present"));
		Assert.Equal("You can draw 11 times", Text("Gachapon/Candidate/Rest"));
		Run("tap Button_Right");
		Assert.Equal("Yuki Hoshino", Text("Gachapon/Candidate/Name"));
		Run("tap Button_Left");
		Run("tap Button_Left");
		// The first left returns to the first candidate and the second shows another one, so
		// moving left from the first candidate does not stop there.
		Assert.Equal("Gino Russo", Text("Gachapon/Candidate/Name"));
	}

	[Fact]
	public void DrawingOnePaysInTheGroupsCurrencyAndThePlayerJoins()
	{
		// Group 2 holds only footballer 201, so the drawn player is known in advance.
		server.State.gacha_groups["2"]["footballers"] = new JsonArray(201L);
		Open();
		Draw(1);
		Until(() => Find("Gachapon/Gachapon/Capsule") != null);
		Assert.Equal("7 stars", Text("Gachapon/Gachapon/Capsule"));
		// The first play costs 100 of the 3100 BFB points shown on opening, leaving 3000.
		Assert.Equal(3000, User("Money"));
		Assert.Contains(GameStateManager.OwnedFootballerData.Value.Values, f => f.footballer_id == 201 && f.commonData.name == "Carlos Mendes");
		Assert.Equal(201, State.Num(server.State.gacha_footballer_histories[0], "pc_footballer_id"));
		Run("load Match");
		Assert.Contains(" Carlos Mendes (", Run("players"));
	}

	[Fact]
	public void ATicketGachaTakesATicketAndAnOwnedPlayerLevelsUp()
	{
		server.State.gacha_groups["4"]["footballers"] = new JsonArray(102L);
		// Owned footballer 12 starts at level 5, so drawing 102 raises him to 6 instead of adding
		// a footballer.
		server.State.Footballer(12)["level"] = 5L;
		Open();
		Draw(3);
		ToResult();
		Assert.Equal("You already have this player: level up!", Dialog());
		// Opening showed 2 tickets; one is spent, leaving 1 held, as the client's item stack also
		// shows.
		Assert.Equal(1, Held(11));
		Assert.Equal(1, GameStateManager.HaveItemStack(11));
		Assert.Equal(6, State.Num(server.State.Footballer(12), "level"));
		Assert.Equal("Draws left with your tickets: 1", Text("Gachapon/Result/Balance"));
	}

	[Fact]
	public void APlayerDrawnAtHisLevelCapIsSentToTheBox()
	{
		server.State.gacha_groups["4"]["footballers"] = new JsonArray(102L);
		Open();
		Draw(3);
		ToResult();
		// Left at his level, the drawn footballer goes to the user's box, which then counts 13.
		Assert.Equal("Kenji Sato", (string)server.State.user_box.Last()["name"]);
		Assert.Equal(13, User("user_box_cnt"));
	}

	[Fact]
	public void TheResultShowsTheBalanceAndTheOutcomeAndARareDrawIsPosted()
	{
		server.State.gacha_groups["2"]["footballers"] = new JsonArray(201L);
		Open();
		// Logs the Facebook class in; its Post fails while logged out.
		Run("facebook on");
		Draw(1);
		ToResult();
		Assert.Equal("Carlos Mendes", Text("Gachapon/Result/Name"));
		Assert.Equal("BFB points left: 3000", Text("Gachapon/Result/Balance"));
		Assert.Equal(3000, GameStateManager.UserData.Value.Money);
		Assert.Equal("The player joined your team!", Dialog());
		Run("answer Ok");
		Assert.StartsWith("Post this on Facebook?\n", Dialog());
		Assert.Contains("Carlos Mendes", Dialog());
		Run("answer Yes");
		Assert.Equal("Posted on Facebook.", Dialog());
	}

	[Fact]
	public void ElevenResultsAreShownOneAfterAnotherAndLeavingEarlyAsks()
	{
		server.State.user["Money"] = 3000L;
		Open();
		Draw(2);
		ToResult();
		Assert.Equal(0, User("Money"));
		// The server records all eleven results, while the client keeps the ten not yet shown and
		// drops one for each Next.
		Assert.Equal(11, server.State.gacha_footballer_histories.Count);
		Assert.Equal(10, GachaScene.ElevenResultDataList.Count);
		Assert.Equal("Next", Find("Gachapon/Result/Button_Next").GetComponent<UIButton>().Text);
		Assert.Null(Find("Gachapon/Result/Button_Finish"));
		Run("answer Ok");
		Run("tap Button_Next");
		ToResult();
		Assert.Equal(9, GachaScene.ElevenResultDataList.Count);
		Assert.Equal(0, User("Money"));
		Run("answer Ok");
		Run("tap Button_Return");
		// Leaving with unseen results asks first; the result panel stays until Yes.
		Assert.Equal("Some results are not seen yet. Go back anyway?", Dialog());
		Assert.NotNull(Find("Gachapon/Result"));
		Run("answer Yes");
		Assert.NotNull(Find("Gachapon/Category"));
	}

	[Fact]
	public void FinishingRebuildsTheListWithTheNewPrice()
	{
		Open();
		Draw(0);
		Assert.Equal("Today's draw is free.", Dialog());
		Run("answer Ok");
		ToResult();
		Run("answer Ok");
		Run("tap Button_Finish");
		Engine.Step();
		Assert.NotNull(Find("Gachapon/Category"));
		Assert.Equal(7, List.Count);
		// The rebuilt list still has 7 rows, and after the free draw the first gacha is priced at
		// 200 friend pt.
		Assert.Equal("200 friend pt", Text("Gachapon/Category/GachaList/GachListItem1/Price"));
		// Only the new rows are updated: the cleared ones no longer listen.
		var update = (System.Delegate)typeof(GachaScene).GetField("updateGachaListItemHandler", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Object.FindObjectOfType<GachaScene>());
		Assert.Equal(List.items.Select(i => i.gameObject.GetComponent<GachaListItem>()), update.GetInvocationList().Select(d => d.Target));
	}

	[Fact]
	public void AnItemGachaIsKeptForTheItemGachaScene()
	{
		Open();
		Run("select GachaList 5");
		Engine.Step();
		// Selecting the first item gacha row loads ItemGacha after one step, and
		// ItemGachaContainer carries the chosen gacha there.
		Assert.Equal("ItemGacha", Application.loadedLevelName);
		Assert.Equal("Lucky item box", ItemGachaContainer.GetOrCreateInstance().selectedItemGachaData.name);
		Assert.Equal("Lucky item box", Text("ItemGacha"));
	}

	[Fact]
	public void ShortOfThePriceOffersTheShop()
	{
		server.State.user["Money"] = 10L;
		Open();
		Draw(1);
		// 10 BFB points fall short of the 100 the first play costs.
		Assert.Equal("Not enough BFB points.", Dialog());
		Run("answer Ok");
		Assert.Equal("Buy BFB points in the shop?", Dialog());
		Run("answer Yes");
		Engine.Step();
		Assert.Equal("Shop", Application.loadedLevelName);
	}

	[Fact]
	public void ACostTheServerDoesNotExpectOrAGachaOutOfPeriodReloadsTheScene()
	{
		Open();
		// Server state changes after the list is built: group 2 gains a play history and the
		// balance drops to 700, so the client draws on figures the server no longer holds.
		server.State.gacha_play_histories["2"] = "2026-01-01 00:00:00";
		server.State.user["Money"] = 700L;
		Draw(1);
		Until(() => Dialog() != null);
		Assert.Equal("Your BFB points differ from the server's. The screen will reload.", Dialog());
		// The refused draw takes nothing; 700 remains, and the reloaded list shows it.
		Assert.Equal(700, User("Money"));
		Run("answer Ok");
		Until(() => Find("Gachapon/Category/GachaList/GachListItem2/Remain") != null && Text("Gachapon/Category/GachaList/GachListItem2/Remain") == "You have 700");
		// Changing group 5's end_at makes the server refuse row 4's draw as over, and game_point
		// stays at 5000.
		server.State.gacha_groups["5"]["end_at"] = "2021-01-01 00:00:00";
		Draw(4);
		Until(() => Dialog() != null);
		Assert.Equal("This gacha is over.", Dialog());
		Assert.Equal(5000, User("game_point"));
		Run("answer Ok");
		Until(() => Find("Gachapon/Boot") != null);
		Until(() => Find("Gachapon/Category/GachaList") != null && List.Count > 0);
	}

	[Fact]
	public void TheHistoryTabListsPlayerAndItemHistories()
	{
		server.State.gacha_groups["2"]["footballers"] = new JsonArray(204L);
		Open();
		Draw(1);
		ToResult();
		Run("answer Ok");
		Run("tap Button_HistoryTab");
		// Both history lists fill over frames, so the test waits until each has a row.
		Until(() => Find("Gachapon/History/ItemHistory/ItemHistoryRow") != null && Find("Gachapon/History/PlayerHistory/PlayerHistoryRow") != null);
		Assert.Equal("Gino Russo", Text("Gachapon/History/PlayerHistory/PlayerHistoryRow/Name"));
		Assert.Equal("Joined", Text("Gachapon/History/PlayerHistory/PlayerHistoryRow/Result"));
		GameObject[] rows = Engine.SceneObjects.Where(g => g.name == "ItemHistoryRow").ToArray();
		// Two item history rows are listed; the first row's labels are read by child name, and
		// each row shows its own item's image.
		Assert.Equal(2, rows.Length);
		Assert.Equal(new[] { "Bronze ticket x 2", "Lucky item box", "Gold prize", "2026-12-02", "18:30:00" },
			new[] { "Item", "Gacha", "Reward", "Date", "Time" }.Select(n => rows[0].transform.Find(n).GetComponent<Label>().text));
		Assert.Equal("item_bronze_ticket", rows[0].transform.Find("Image").GetComponent<Renderer>().material.mainTexture.name);
		Assert.Equal("item_gacha_ticket", rows[1].transform.Find("Image").GetComponent<Renderer>().material.mainTexture.name);
	}
}
