using System;
using GameServer;
using Host;
using Network;
using Xunit;

/// <summary>The requests in src/Network, sent with the host's `send` command to the test's server stand-in.</summary>
public class NetworkTests : HostTest
{
	static string Send(string args) { return Run("send " + args); }

	long Of(long footballerId, string key) { return State.Num(server.State.Footballer(footballerId), key); }

	/// <summary>
	/// Sends one message and waits for it. The assert requires a null result from
	/// `NetworkPart.Exchange` before the typed reply is returned.
	/// </summary>
	static T Exchange<T>(Func<Message.Callback, T> build) where T : Message
	{
		Message message;
		Assert.Null(NetworkPart.Exchange(cb => build(cb), out message));
		return (T)message;
	}

	[Fact]
	public void UsingAnItemLowersItsStack()
	{
		// Item 1001 goes down to 2 and the reply carries the new stack. An item the user doesn't
		// hold fails with no user data, and item 204 is refused as not usable.
		Assert.Contains("\"1001\":2", Send("MessageUseItem 1001"));
		Assert.Equal(2, Held(1001));
		string refused = Send("MessageUseItem 9999");
		Assert.Contains("StatusCode: ITEM_COUNT_NOT_ENOUGH", refused);
		Assert.Contains("UserData: null", refused);
		Assert.Contains("StatusCode: ITEM_CANNOT_BE_USED", Send("MessageUseItem 204"));
	}

	[Fact]
	public void ALevelUpItemRaisesTheFootballersLevel()
	{
		string reply = Send("MessageUseLevelupItem 11");
		Assert.Contains("11={\"id\":11,\"footballer_id\":101,\"level\":2", reply);
		Assert.Contains("Formations: [1, 2]", reply);
		Assert.Equal(2, Of(11, "level"));
		Assert.Contains("StatusCode: USER_FOOTBALLER_NOT_FOUND", Send("MessageUseLevelupItem 99"));
		Assert.Equal(1, Held(2001));
	}

	[Fact]
	public void AStatusResetReturnsTheBonusPoints()
	{
		// The reset gives back 4 bonus points and clears the status bonus. It uses up the only
		// reset item, so a second try fails.
		Assert.Contains("IsSuccess: True", Send("MessageUseStatusResetItem 11"));
		Assert.Equal(4, Of(11, "bonus_point"));
		Assert.Equal(0, Of(11, "status_bonus"));
		Assert.Contains("StatusCode: ITEM_COUNT_NOT_ENOUGH", Send("MessageUseStatusResetItem 11"));
	}

	[Fact]
	public void AnExperienceItemPreviewsThenApplies()
	{
		// DryRun returns the would-be level, 5, but changes nothing on the server, which still has
		// level 3 and two items. ConsumeActually applies the change and uses one item.
		string preview = Send("MessageUseItemFootballerExperienceUp 13 4001 DryRun");
		Assert.Contains("TargetFootballer: {\"id\":13,\"footballer_id\":103,\"level\":5,\"levelMax\":10", preview);
		Assert.Equal(3, Of(13, "level"));
		Assert.Equal(2, Held(4001));
		Assert.Contains("IsSuccess: True", Send("MessageUseItemFootballerExperienceUp 13 4001 ConsumeActually"));
		Assert.Equal(5, Of(13, "level"));
		Assert.Equal(1, Held(4001));
		Assert.Contains("StatusCode: USE_ITEM_FOOTBALLER_MAX_LEVEL", Send("MessageUseItemFootballerExperienceUp 12 4001 DryRun"));
	}

	[Fact]
	public void ASkillItemGivesTheSkillInTheSlot()
	{
		// Gives two of item 5001 so that both skill grants succeed; a third grant fails.
		server.State.user["item_stacks"]["5001"] = 2L;
		Assert.Contains("IsSuccess: True", Send("MessageUseItemFootballerGiveSkill 11 5001 2"));
		Assert.Contains("IsSuccess: True", Send("MessageUseItemFootballerGiveSkill:2 13 5001 3"));
		Assert.Equal(302, Of(11, "skill_id2"));
		Assert.Equal(302, Of(13, "skill_id3"));
		Assert.Contains("StatusCode: ITEM_COUNT_NOT_ENOUGH", Send("MessageUseItemFootballerGiveSkill 11 5001 1"));
	}

	[Fact]
	public void ASkillItemRemovesASkill()
	{
		Assert.Contains("IsSuccess: True", Send("MessageUseItemFootballerDelSkill 11 6001"));
		Assert.Equal(0, Of(11, "skill_id1"));
		// User footballer id 0 is refused before sending, so no request is made.
		Assert.StartsWith("not sent", Send("MessageUseItemFootballerDelSkill 0 6001"));
	}

	[Fact]
	public void WithdrawingAProposalAndTheRefusalsFlags()
	{
		Assert.Contains("MyData: {\"id\":1", Send("MessageWithdrawFriendshipProposals 3"));
		Assert.Empty(server.State.friendship_proposals);
		// After the withdrawal the proposal list is empty, so the same request again reports
		// IsNotFriend.
		var notFriend = Exchange(cb => new MessageWithdrawFriendshipProposals(cb, 3));
		Assert.True(notFriend.IsNotFriend);
		Assert.False(notFriend.IsAlreadyFriend || notFriend.IsSuccess);
	}

	[Fact]
	public void TradeNotifiesAndTheBadge()
	{
		// The argument passed to MessageTradeNotify decides which notify comes back. With no
		// notifies and no trades the list is empty and the icon is off.
		Assert.Contains("alive_cnt: 1", Send("MessageTradeNotify"));
		var trade = Exchange(cb => new MessageTradeNotify(cb, 7));
		Assert.Equal("7", Assert.Single(trade.NotifyDataList).id);
		var rest = Exchange(cb => new MessageTradeNotify(cb, 0));
		Assert.Equal("8", Assert.Single(rest.NotifyDataList).id);
		server.State.trade_notifies.Clear();
		server.State.trades.Clear();
		var none = Exchange(cb => new MessageTradeNotify(cb));
		Assert.Empty(none.NotifyDataList);
		Assert.False(none.IsTradeIcon());
	}

	[Fact]
	public void APurchaseIsVerifiedOnlyOnceMarkedPaid()
	{
		// Verification fails until the transaction is marked paid, and an unknown id reports not
		// found. Once paid, Money rises from 3100 to 3600.
		Assert.Contains("IsVerifyFailed: True", Send("MessageVerifyPlayparkTransaction PP100 token false"));
		Assert.Contains("IsNotFound: True", Send("MessageVerifyPlayparkTransaction PP999 token false"));
		server.State.MarkPaid("PP100");
		var paid = Exchange(cb => new MessageVerifyPlayparkTransaction(cb, "PP100", "token", false));
		Assert.Equal(MessageVerifyPlayparkTransaction.TransactionStatus.SUCCUSS, paid.Status);
		Assert.Equal(3600, paid.User.Money);
	}

	[Fact]
	public void EachReplysStatusNumberBecomesItsStatusCode()
	{
		// A status number the client doesn't know maps to UNKNOWN_ERROR. With the server stopped,
		// the failed request reports NothingHtml.
		server.Handlers["use_item"] = r => Server.Status(987654);
		string unknown = Send("MessageUseItem 1001");
		Assert.Contains("IsSuccess: False", unknown);
		Assert.Contains("StatusCode: UNKNOWN_ERROR", unknown);
		server.Dispose();
		Assert.Contains("StatusCode: NothingHtml", Send("MessageUseItem 1001"));
	}
}
