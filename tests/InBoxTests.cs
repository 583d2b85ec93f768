using System;
using System.Diagnostics;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using GameServer;
using Host;
using Network;
using UnityEngine;
using Xunit;

/// <summary>The inbox jobs, driven through the host's InBox scene against an in-process game server.</summary>
public class InBoxTests : IDisposable
{
	readonly Server server = new Server();

	public InBoxTests()
	{
		server.Start();
		Environment.SetEnvironmentVariable(Message.SERVER_URL_SETTING, server.Url);
		Engine.Reset();
		Shell.Setup();
		GameStateManager.IsFirstBonus = false;
	}

	public void Dispose()
	{
		server.Dispose();
		Environment.SetEnvironmentVariable(Message.SERVER_URL_SETTING, null);
	}

	static string Run(string command) { return Shell.Execute(command); }

	/// <summary>Runs frames until the condition holds (the server answers on its own thread).</summary>
	static void Until(Func<bool> condition)
	{
		var clock = Stopwatch.StartNew();
		while (!condition()) {
			Assert.True(clock.Elapsed.TotalSeconds < 5, "timed out");
			Engine.Step();
			Thread.Sleep(1);
		}
		Engine.Step();
	}

	static SystemDialog Dialog()
	{
		return Engine.SceneObjects.Select(g => g.GetComponent<SystemDialog>()).LastOrDefault(d => d != null);
	}

	/// <summary>Waits for a dialog, returns its text and answers it.</summary>
	static string Answer(string button)
	{
		Until(() => Dialog() != null);
		string text = Dialog().message;
		Run("answer " + button);
		Engine.Step();
		return text;
	}

	static string[] Rows()
	{
		UIScrollList list = UnityEngine.Object.FindObjectOfType<InBoxListPanel>().mInBoxScrollList;
		return Enumerable.Range(0, list.Count).Select(i => list.GetItem(i).gameObject.GetComponent<InBoxListItem>().mNameLabel.Text).ToArray();
	}

	static string Page() { return UnityEngine.Object.FindObjectOfType<InBoxListPanel>().mPageLabel.Text; }

	void Open()
	{
		Shell.Start("InBox");
		Until(() => Rows().Length > 0 || UnityEngine.GameObject.Find("EmptyText").GetComponent<Label>().Text != "");
	}

	long User(string key) { return State.Num(server.State.user, key); }

	long Held(int itemId) { return State.Num(server.State.user["item_stacks"], itemId.ToString()); }

	JsonNode Owned(int footballerId, int type = 1)
	{
		return server.State.user_footballers.Last(f => State.Num(f, "footballer_id") == footballerId && State.Num(f, "footballer_type") == type);
	}

	bool InBox(int giftId) { return server.State.user_box.Any(g => State.Num(g, "id") == giftId); }

	[Fact]
	public void OpeningShowsTheFirstPageOrTheEmptyText()
	{
		Open();
		Assert.Equal(new[] { "Friend point x30", "BFB point x50", "Naoki Fujita", "Taro Yamada", "Kenji Sato" }, Rows());
		Assert.Equal("1/3", Page());
		server.State.user_box.Clear();
		Open();
		Assert.Empty(Rows());
		Assert.Equal("No gifts in your box.", UnityEngine.GameObject.Find("EmptyText").GetComponent<Label>().Text);
	}

	[Fact]
	public void PagingAndRefreshingFetchTheCurrentPage()
	{
		Open();
		Run("tap Next");
		Until(() => Rows()[0] == "Barcode Kid");
		Assert.Equal("2/3", Page());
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
		Assert.Equal(50, Held(1));
		Assert.Equal(50, GameStateManager.HaveItemStack(1));
		Assert.Equal("BFB point x50", Rows()[0]);

		GameStateManager.UserData.Value.Money = 9990;
		Run("rowtap InBoxList 0 Receive");
		Assert.Equal("You cannot hold any more BFB point.", Answer("Ok"));
		Assert.True(InBox(2));
		Assert.Equal(100, User("Money"));
	}

	[Fact]
	public void ReceivingAGiftedFootballer()
	{
		Open();
		Run("rowtap InBoxList 2 Receive");
		Assert.Equal("This present costs 500 club money to receive. Receive it?", Answer("Yes"));
		Assert.Equal("Received Naoki Fujita.", Answer("Ok"));
		Assert.Equal(4500, GameStateManager.UserData.Value.game_point);
		Assert.Contains(GameStateManager.OwnedFootballerData.Value.Values, f => f.footballer_id == 120);

		Run("rowtap InBoxList 2 Receive");
		Assert.Equal("You already have this player. Receive him as a level-up?", Answer("Yes"));
		Assert.Equal("Level up! Now Lv2.", Answer("Ok"));
		Assert.Equal(2, State.Num(Owned(101), "level"));

		Run("rowtap InBoxList 2 Receive");
		Assert.Equal("He is at his level cap. Use a level-up stone to go past it?", Answer("Yes"));
		Until(() => Dialog() != null);
		Assert.Equal(SystemDialog.AppearanceType.ExLevelUp, Dialog().appearanceType);
		Answer("Ok");
		Assert.Equal(1, State.Num(Owned(102), "is_extra_level"));
		Assert.Equal(15, State.Num(Owned(102), "levelMax"));
		Assert.Equal(0, Held(203));
		Assert.Equal(0, GameStateManager.HaveItemStack(203));
	}

	[Fact]
	public void ABarcodeDuplicateAtItsCapUsesTheRarityOneStone()
	{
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
}
