using System.Linq;
using System.Text.Json.Nodes;
using GameServer;
using Host;
using UnityEngine;
using Xunit;

/// <summary>The inbox, driven through the host's InBox scene against the test's game server stand-in.</summary>
public class InBoxTests : HostTest
{
	/// <summary>
	/// Reads the name label of each row in the inbox scroll list, top to bottom; it returns an
	/// empty array when the page has no rows.
	/// </summary>
	static string[] Rows()
	{
		UIScrollList list = UnityEngine.Object.FindObjectOfType<InBoxListPanel>().mInBoxScrollList;
		return Enumerable.Range(0, list.Count).Select(i => list.GetItem(i).gameObject.GetComponent<InBoxListItem>().mNameLabel.Text).ToArray();
	}

	static string Page() { return UnityEngine.Object.FindObjectOfType<InBoxListPanel>().mPageLabel.Text; }

	/// <summary>
	/// The server answers on its own thread, so the scene is given time to run until it shows
	/// either some rows or a non-empty empty-box text.
	/// </summary>
	void Open()
	{
		Shell.Start("InBox");
		Until(() => Rows().Length > 0 || Text("EmptyText") != "");
	}

	/// <summary>
	/// Takes the last matching entry, so a duplicate added by a receive or a test is the one
	/// returned. Type defaults to 1; the barcode test passes 2.
	/// </summary>
	JsonNode Owned(int footballerId, int type = 1)
	{
		return server.State.user_footballers.Last(f => State.Num(f, "footballer_id") == footballerId && State.Num(f, "footballer_type") == type);
	}

	bool InBox(int giftId) { return server.State.user_box.Any(g => State.Num(g, "id") == giftId); }

	[Fact]
	public void OpeningShowsTheFirstPageOrTheEmptyText()
	{
		Open();
		// Twelve gifts at five per page give three pages, so the label reads "1/3".
		Assert.Equal(new[] { "Friend point x30", "BFB point x50", "Naoki Fujita", "Taro Yamada", "Kenji Sato" }, Rows());
		Assert.Equal("1/3", Page());
		server.State.user_box.Clear();
		Open();
		Assert.Empty(Rows());
		Assert.Equal("No gifts in your box.", Text("EmptyText"));
	}

	[Fact]
	public void PagingAndRefreshingFetchTheCurrentPage()
	{
		// Removing one gift leaves 11, which is still three pages, so the paging below starts from
		// "1/3".
		server.State.user_box.RemoveAt(11);
		Open();
		Run("tap Next");
		Until(() => Rows()[0] == "Barcode Kid");
		Assert.Equal("2/3", Page());
		// The server drops the sixth gift, which was the first row of page 2. Switching tabs
		// refetches the page, so row 0 becomes the next gift. With 10 gifts left the page count
		// falls to 2.
		server.State.user_box.RemoveAt(5);
		Run("tap HistoryTab");
		Run("tap InboxTab");
		Until(() => Rows()[0] == "Club money x1000");
		Run("tap Prev");
		Until(() => Rows()[0] == "Friend point x30");
		Assert.Equal("1/2", Page());
	}

	[Fact]
	public void ReceivingAnItemUpdatesTheBalancesUnlessOverItsCap()
	{
		Open();
		Run("rowtap InBoxList 0 Receive");
		Assert.Equal("Received Friend point 30pt.", Answer("Ok"));
		// The greeting point goes from 500 to 530, both on the server and in the client's cached
		// user data.
		Assert.Equal(530, User("greeting_point"));
		Assert.Equal(530, GameStateManager.UserData.Value.greeting_point);
		Assert.Equal("BFB point x50", Rows()[0]);

		// Only the client's copy is raised, to 9990, and that alone causes the refusal. The
		// server's Money stays at 3100 and gift 2 stays in the box.
		GameStateManager.UserData.Value.Money = 9990;
		Run("rowtap InBoxList 0 Receive");
		Assert.Equal("You cannot hold any more BFB point.", Answer("Ok"));
		Assert.True(InBox(2));
		Assert.Equal(3100, User("Money"));
	}

	[Fact]
	public void ReceivingAGiftedFootballer()
	{
		Open();
		Run("rowtap InBoxList 2 Receive");
		Assert.Equal("This present costs 500 club money to receive. Receive it?", Answer("Yes"));
		Assert.Equal("Received Naoki Fujita.", Answer("Ok"));
		// The starting 5000 club money minus the 500 receiving cost leaves 4500.
		Assert.Equal(4500, GameStateManager.UserData.Value.game_point);
		Assert.Contains(GameStateManager.OwnedFootballerData.Value.Values, f => f.footballer_id == 120);

		// Row 2 is received again, each time as a new copy of the same footballer, so the gift
		// meets footballer 101 as a duplicate below its cap. The third time it meets 102 already
		// at its cap.
		Run("rowtap InBoxList 2 Receive");
		Assert.Equal("You already have this player. Receive him as a level-up?", Answer("Yes"));
		Assert.Equal("You already have this player: level up!", Answer("Ok"));
		Assert.Equal(2, State.Num(Owned(101), "level"));

		Run("rowtap InBoxList 2 Receive");
		Assert.Equal("He is at his level cap. Use a level-up stone to go past it?", Answer("Yes"));
		// A second dialog opens after the confirmation; `show` is checked while it is up, and then
		// it is dismissed.
		Until(() => Dialog() != null);
		Assert.Contains("dialog ExLevelUp: ", Run("show"));
		Answer("Ok");
		Assert.Equal(1, State.Num(Owned(102), "is_extra_level"));
		Assert.Equal(15, State.Num(Owned(102), "levelMax"));
		// Item 204 is used up, both on the server and in the client's stacks.
		Assert.Equal(0, Held(204));
		Assert.Equal(0, GameStateManager.HaveItemStack(204));
		// Loading the Match scene proves the received footballer reaches the team that is put on
		// the pitch.
		Run("load Match");
		Assert.Contains(" Naoki Fujita (", Run("players"));
	}

	[Fact]
	public void ABarcodeDuplicateAtItsCapUsesTheRarityOneStone()
	{
		// Adds a type-2 footballer 501 sitting at its cap, 10 of 10, and one of item 201, so
		// receiving the barcode gift has to use that item.
		server.State.user_footballers.Add(new JsonObject { ["id"] = 40L, ["footballer_id"] = 501L, ["level"] = 10L, ["levelMax"] = 10L, ["footballer_type"] = 2L, ["is_extra_level"] = 0L });
		server.State.user["item_stacks"]["201"] = 1L;
		Open();
		Run("tap Next");
		Until(() => Rows()[0] == "Barcode Kid");
		Run("rowtap InBoxList 0 Receive");
		Assert.Equal("He is at his level cap. Use a level-up stone to go past it?", Answer("Yes"));
		Answer("Ok");
		Assert.Equal(1, State.Num(Owned(501, 2), "is_extra_level"));
		Assert.Equal(0, Held(201));
	}

	[Fact]
	public void FootballerAndCurrencyRefusalsSendNothing()
	{
		// Sets up one refusal of each kind: 100 club money cannot pay a 500 cost, footballer 101
		// is set to level 10, and footballer 102 is marked past its cap.
		server.State.user["game_point"] = 100L;
		Owned(101)["level"] = 10L;
		Owned(102)["is_extra_level"] = 1L;
		Open();
		// Raising only the client's greeting point to 990 makes Receive All refuse the 30-point
		// gift.
		GameStateManager.UserData.Value.greeting_point = 990;
		Run("tap ReceiveAll");
		Assert.Equal("You cannot hold any more Friend point.", Answer("Ok"));
		Run("rowtap InBoxList 2 Receive");
		Answer("Yes");
		Assert.Equal("Not enough club money.", Answer("Ok"));
		Run("rowtap InBoxList 3 Receive");
		Assert.Equal("He is at his level cap. You need a level-up stone to receive him.", Answer("Ok"));
		Run("rowtap InBoxList 4 Receive");
		Assert.Equal("He is past his level cap already and cannot go further.", Answer("Ok"));
		// After a few frames the box still holds all 12 gifts and game_point is still 100, so none
		// of the refusals sent a request.
		Engine.Step(5);
		Assert.Equal(12, server.State.user_box.Count);
		Assert.Equal(100, User("game_point"));
	}

	[Fact]
	public void AFootballerTheTeamCannotTakeIsOfferedForSaleOrLeadsToThePlayerList()
	{
		// The two kept gifts are deep-cloned, because a System.Text.Json node that still has a
		// parent cannot be added to a new array.
		server.State.user_box = new JsonArray(server.State.user_box.Where(g => State.Num(g, "id") == 3 || State.Num(g, "id") == 12).Select(g => g.DeepClone()).ToArray());
		Open();
		Run("rowtap InBoxList 1 Receive");
		Until(() => Find("Message") != null);
		Assert.Equal("You already have this player and he cannot level up from this gift. Sell him instead?", Text("Message"));
		Run("tap Confirm");
		Assert.Equal("Sold Shun Kato.", Answer("Ok"));
		Until(() => Rows().Length == 1);
		// A limit of 18 makes the team count as full for the next receive.
		server.State.max_user_footballers = 18;
		Run("rowtap InBoxList 0 Receive");
		Answer("Yes");
		Assert.Equal("Your team is full. Go to the player list to make room?", Answer("Yes"));
		Assert.Equal("PlayerList", Application.loadedLevelName);
		// 5100 is the starting 5000 plus 100 from selling Shun Kato; the refused receive charged
		// nothing.
		Assert.Equal(5100, User("game_point"));
	}

	[Fact]
	public void ReceivingAllCurrencyGiftsOnThePage()
	{
		Open();
		Run("tap ReceiveAll");
		Assert.Equal("Received:\nBFB point x 50\nFriend point x 30pt", Answer("Ok"));
		// Money rises from 3100 to 3150 and the greeting point to 530. Then the page refetches,
		// and its first row is the footballer gift.
		Assert.Equal(3150, User("Money"));
		Assert.Equal(3150, GameStateManager.UserData.Value.Money);
		Assert.Equal(530, GameStateManager.HaveItemStack(1));
		Until(() => Rows()[0] == "Naoki Fujita");
		Assert.False(InBox(1) || InBox(2));
	}

	[Fact]
	public void SellingAGiftedFootballerForItsItemOrForClubMoney()
	{
		Open();
		Run("rowtap InBoxList 4 Sell");
		Assert.Equal("Sell Kenji Sato for 500 club money?", Text("Message"));
		// Ticking the row-1 checkbox takes the item instead of club money. Item 11 goes from 2 to
		// 4 and game_point stays at 5000.
		Run("tap PlayerSaleDialog/Row1/CheckBox");
		Run("tap Confirm");
		Assert.Equal("Got Bronze ticket x2 for Kenji Sato.", Answer("Ok"));
		Assert.Equal(4, Held(11));
		Assert.Equal(4, GameStateManager.HaveItemStack(11));
		Assert.Equal(5000, User("game_point"));

		Run("rowtap InBoxList 2 Sell");
		Assert.Equal("Sell Naoki Fujita for 250 club money?", Text("Message"));
		Run("tap Confirm");
		Assert.Equal("Sold Naoki Fujita.", Answer("Ok"));
		// The second sale pays in club money: 5000 plus 250 is 5250.
		Assert.Equal(5250, User("game_point"));
		Assert.Equal(5250, GameStateManager.UserData.Value.game_point);
		Assert.False(InBox(3) || InBox(5));
	}

	[Fact]
	public void ForwardingAGiftedFootballerToAFriend()
	{
		Open();
		Run("rowtap InBoxList 3 Forward");
		Until(() => Find("FriendRow") != null);
		Run("select FriendList 0");
		Assert.Equal("Send Taro Yamada to Hana?", Answer("Yes"));
		Assert.Equal("Sent Taro Yamada to Hana.", Answer("Ok"));
		// The page still has five rows after the forward, because the next gift moves up from page
		// 2.
		Until(() => Rows().Length == 5 && !Rows().Contains("Taro Yamada"));
		Assert.False(InBox(4));
		Assert.Equal("Hana", (string)server.State.user_box_histories.Single()["user_name"]);
	}

	[Fact]
	public void TheTabsShowTheReceivedAndTheSentHistories()
	{
		// Adds one sent record to the history, shown later on the sent tab as "name -> friend",
		// with the time cut to minutes.
		server.State.user_box_histories.Add(new JsonObject { ["name"] = "Daiki Ito", ["cnt"] = 1L, ["user_name"] = "Hana", ["created_at"] = "2026-01-02T03:04:05", ["is_send"] = 1L });
		Open();
		Run("rowtap InBoxList 0 Receive");
		Answer("Ok");
		Run("tap HistoryTab");
		Until(() => Find("HistoryRow") != null);
		Assert.StartsWith("Friend point x30 ", Text("HistoryRow"));
		Run("tap SendHistoryTab");
		Until(() => Find("SendHistoryRow") != null);
		Assert.Equal("Daiki Ito -> Hana 2026/01/02 03:04", Text("SendHistoryRow"));
		Assert.Null(Find("HistoryRow"));
	}

	[Fact]
	public void TheFirstBonusTutorialLeadsIntoTutorial2()
	{
		while (server.State.user_box.Count > 1) server.State.user_box.RemoveAt(1);
		// Leaves a single gift and sets the first-bonus flag, so the tutorial masks that gift's
		// row and scrolling is turned off.
		Run("firstbonus");
		Open();
		var tutorial = UnityEngine.Object.FindObjectOfType<TutorialManager>();
		UIScrollList list = UnityEngine.Object.FindObjectOfType<InBoxListPanel>().mInBoxScrollList;
		Assert.Same(list.GetItem(0).gameObject, tutorial.maskTarget);
		Assert.False(list.touchScroll);
		Run("rowtap InBoxList 0 Receive");
		Answer("Ok");
		Assert.False(GameStateManager.IsFirstBonus);
		Assert.Null(tutorial.maskTarget);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<Tutorial2Scene>());
		Assert.False(list.gameObject.activeSelf);
		// Closing the second tutorial shows the list again. The box is now empty, so the empty
		// text appears.
		Run("tap Button_Ok");
		Until(() => Text("EmptyText") != "");
		Assert.True(list.gameObject.activeSelf);
		Assert.Null(UnityEngine.Object.FindObjectOfType<Tutorial2Scene>());
	}
}
