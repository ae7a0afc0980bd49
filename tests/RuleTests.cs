/*
 * xUnit tests that pin down the card rules through the Game helper, which builds hands from text
 * such as "5d" and prints them back. They cover how a play is classified and reordered, whether a
 * play may be made over the table, when a hand can split into groups for xam, which cards bots
 * lead, how bao1 scoring moves points, and how a saved turn comes back through PlayerPrefs.
 */
using System.Collections.Generic;
using System.Linq;
using SouthernPoker;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that play rests on.</summary>
public class RuleTests
{
	/// <summary>
	/// Straights may be given in any order and come back sorted in the same list, with the ace low
	/// (A-2-3) but never wrapping (K-A-2). A straight must use every card, so 3-4-4-5 is no play at
	/// all.
	/// </summary>
	[Theory]
	[InlineData("5d,3s,4c", HandValueType.STRAIGHT, "3s,4c,5d")]
	[InlineData("2s,As,3s", HandValueType.STRAIGHT, "As,2s,3s")]
	[InlineData("Ks,As,2s", -1, null)]
	[InlineData("3s,4s,4c,5s", -1, null)]
	[InlineData("7s,7c,7d,7h", HandValueType.FOUR_OF_A_KIND, "7s,7c,7d,7h")]
	public void playsAreClassifiedAndStraightsUseEveryCard(string play, int type, string order)
	{
		List<Card> cards = Game.cards(play);
		EvalueResult e = HandEvaluator.getEvalueCard(cards);
		// A null result is compared as -1, which the data rows use for "no valid play".
		Assert.Equal(type, e == null ? -1 : e.getHandValueType());
		if (e != null)
		{
			Assert.Equal(order, Game.text(cards));
		}
	}

	/// <summary>
	/// The table is given in the same text form that toCacheString writes, such as "0,4s". An empty
	/// string means an empty table. Playing the 3 from 3s,2s,2h fails because only twos would be
	/// left, while playing both twos as the whole hand passes.
	/// </summary>
	[Theory]
	[InlineData("6s,6c", "1,5s-5h", "6s,6c,9d", true)]
	[InlineData("5c", "0,5h", "5c,9d", false)]
	[InlineData("9s,9c,9d,9h", "0,2h", "9s,9c,9d,9h,3d", true)]
	[InlineData("9s,9c,9d,9h", "1,2h-2d", "9s,9c,9d,9h,3d", false)]
	[InlineData("4s,5s,6s", "4,3c-4c-5c-6c", "4s,5s,6s,9d", false)]
	[InlineData("3s", "", "3s,2s,2h", false)]
	[InlineData("2s,2h", "", "2s,2h", true)]
	public void aPlayMustBeatTheTableAndNotLeaveOnlyTwos(string play, string table, string hand, bool valid)
	{
		List<Card> myCards = Game.cards(hand);
		// Picking from the hand by text keeps the selected cards as the same objects the hand
		// holds.
		List<Card> selected = myCards.Where(c => play.Split(',').Contains(c.toCacheString())).ToList();
		EvalueResult old = table == "" ? null : new EvalueResult(table);
		Assert.Equal(valid, HandEvaluator.checkValid(selected, old, myCards));
	}

	[Theory]
	[InlineData("3s,4s,5s,6s,7s,8s,Kc,Kd,Kh,4d", "3s-4s-5s-6s-7s-8s|Kc-Kd-Kh|4d")]
	[InlineData("3c,3d,5c,5d,7c,7d,9c,9d,Jc,Jd", null)]
	[InlineData("2s,2h", null)]
	public void xamNeedsAHandThatSplitsIntoStrongGroups(string hand, string groups)
	{
		List<List<Card>> result = new List<List<Card>>();
		Assert.Equal(groups != null, BotUtils.isCanXam(Game.cards(hand), result));
		// When isCanXam returns false, the result list must stay empty. When it returns true, each
		// group shows as cards joined by '-', with groups joined by '|'.
		Assert.Equal(groups ?? "", string.Join("|", result.Select(g => string.Join("-", g.Select(c => c.toCacheString())))));
	}

	[Fact]
	public void botsPickAtTheirAggressionFromACopyOfTheHand()
	{
		// Game.deal fills seats in order, so the first string is seat 0.
		TableScene s = Game.deal("3s,4s", "5c,5d,5h,5s,3c,7c,9c,Jc,Kc,2c", "8h,2d", "6c,6d,6h,6s,3d,7d,9d,Jd,Kd,Ad");
		Assert.Equal("3c", Game.text(s.players[1].genarateCardList(null, null, s.players[2], false)));
		Assert.Equal("6s,6c,6d,6h", Game.text(s.players[3].genarateCardList(null, null, s.players[0], false)));
		// Only twos would be left after the 8, so the two is led; the hand itself is not edited.
		Assert.Equal("2d", Game.text(s.players[2].genarateCardList(null, null, s.players[3], false)));
		// Because the hand still reads "8h,2d" after the pick, genarateCardList must work on a
		// copy.
		Assert.Equal("8h,2d", Game.hand(s.players[2]));
	}

	[Fact]
	public void bao1ChargesEverythingToTheSeatThatCouldHaveBlocked()
	{
		TableScene s = Game.deal("3s,5s,2s,6s", "4c,Kc", "3c,4d", "3d,4h");
		Game.click(s, "noxam", "3s", "play");
		s.runUntilHumanActs();
		Assert.True(s.players[1].bao1Icon.activeSelf);
		Game.click(s, "5s", "play");
		s.runUntilHumanActs();
		// All 11 points pass between seats 0 and 1, and the other seats stay at 0.
		Assert.Equal(new[] { -11, 11, 0, 0 }, s.players.Select(p => p.score));
		Assert.Equal("-11 heavy", s.players[0].newsLabel.text);
	}

	[Fact]
	public void aSavedTurnRestoresHandsPassesAndTheLastPlay()
	{
		TableScene s = Game.deal("3s,4s", "5c,6c", "5d,6d", "5h,7h");
		Player[] p = s.players;
		p[1].IsPassTurn = true;
		CacheUtils.save(p, s.table.hasTurnPlayers, p[2], new EvalueResult("0,4s"), 2, p[0]);
		Assert.Equal("0,You,False,3s@1,Bot1,True,5c-6c@2,Bot2,False,5d-6d@3,Bot3,False,5h-7h", PlayerPrefs.GetString("p1-info"));

		// Reset empties each seat, so the counts and hands checked next can only come from the
		// saved data.
		foreach (Player player in p)
		{
			player.Reset();
		}
		Assert.Equal(4, CacheUtils.getPlayer(p, s.table.deck).Count);
		Assert.Equal(new[] { "3s", "5c,6c", "5d,6d", "5h,7h" }, p.Select(Game.hand));
		Assert.True(p[1].IsPassTurn);
		Assert.Equal("Bot2", CacheUtils.getActorName());
		Assert.Equal("0,4s", CacheUtils.getEvalueResult().toCacheString());

		// With no actor, the first seat with a turn is stored, by name and by seat.
		CacheUtils.save(p, s.table.hasTurnPlayers, null, null, 2, p[0]);
		Assert.Equal("You", CacheUtils.getActorName());
		Assert.Equal(0, CacheUtils.getActorPosition());
	}

	[Fact]
	public void cardScoresReadTheTextureRanks()
	{
		// An ace scores 15 and a ten scores 10.
		Assert.Equal(15, Game.cards("As")[0].getScore());
		Assert.Equal(10, Game.cards("Ts")[0].getScore());
	}
}
