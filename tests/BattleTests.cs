/*
 * Plays the battle mode through Play's command host and checks the deal timing, the showdown
 * payout and the results screen. Showdown starts a battle and overwrites the dealt card arrays
 * before any time passes, so the timed reveal and the settlement use the chosen cards.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : Play
{
	static BattleGame Battle
	{
		get { return Main.GetComponent<BattleGame>(); }
	}

	/// <summary>
	/// Starts a battle with these cards and plays it to the results.
	/// </summary>
	static void Showdown(string board, string mine, string rival)
	{
		// StartBattle comes first and the arrays are filled before the wait. The board goes into
		// both setm and set, and the rival's two cards into both battlem pairs 0/4 and 1/5.
		Do("click StartBattle");
		Cards(board).CopyTo(Battle.setm, 0);
		Cards(board).CopyTo(Battle.set, 0);
		Cards(mine).CopyTo(Battle.mym, 0);
		Mast[] r = Cards(rival);
		Battle.battlem[0] = Battle.battlem[4] = r[0];
		Battle.battlem[1] = Battle.battlem[5] = r[1];
		Do("wait 8");
	}

	static int Shown(SpriteRenderer[] cards)
	{
		// Counts enabled renderers, that is, cards currently shown.
		return cards.Count(c => c.enabled);
	}

	[Fact]
	public void BattleDealsHoleCardsOneByOneThenTheBoardThreeOneOne()
	{
		Start();
		Do("click StartBattle", "wait 0.3");
		Assert.Equal(900, Main.totalMoney);
		// At 0.3 s only the first hole card is up, and 900 is the 1000 balance less the 100 stake.
		Assert.Equal(new[] { true, false, false, false }, new[] { Battle.mys[0], Battle.battles[4], Battle.mys[1], Battle.battles[5] }.Select(c => c.enabled));
		Do("wait 1.5");
		Assert.Equal(new[] { 2, 2, 0 }, new[] { Shown(Battle.mys), Shown(Battle.battles), Shown(Battle.sets) });
		Do("wait 1.5");
		Assert.Equal(3, Shown(Battle.sets));
		Do("wait 1");
		Assert.Equal(4, Shown(Battle.sets));
		// combination lists weakest first, so Last is the best hand from four board cards plus the
		// two hole cards. An empty label is expected when nothing counts.
		Combination[] held = Mast.combination(Battle.set.Take(4).Concat(Battle.mym).ToArray(), true);
		Assert.Equal(held.Length > 0 ? Mast.CombinationToString(held.Last()) : "", Text("Canvas/Battle/Combination"));
		Do("wait 1");
		Assert.Equal(5, Shown(Battle.sets));
	}

	[Theory]
	[InlineData("cj s5 s7 c7 c4", "qa ca", "c8 ha", 400, "Won", 1)]
	[InlineData("h2 s5 c9 qj hk", "c3 q4", "s3 h4", 100, "draw", 0)]
	[InlineData("cj s5 s7 c7 c4", "c8 ha", "qa ca", 0, "Lost", 0)]
	[InlineData("s4 hq ca c8 h8", "qj s5", "s7 s3", 200, "Won", 1)]
	public void ShowdownPaysTwiceTheStakeTimesTheBonusGivesItBackOnADrawOrTakesIt(string board, string mine, string rival, long money, string label, int won)
	{
		// The stake is 100. A win pays 2 × 100 × the battle bonus (400 for two pairs at x2, 200 at
		// x1), a draw returns 100 and a loss 0.
		Start();
		Showdown(board, mine, rival);
		Assert.Equal(money, Main.money);
		Assert.Equal(label, Text("Canvas/Battle/Results/Label"));
		Assert.Equal(Main.moneyStr(900 + money), Text("Canvas/Bar/Balance"));
		Assert.Equal(money == 400 ? "Two Pairs bonus x2" : "", Text("Canvas/Battle/Results/Bonus"));
		Assert.Equal(new[] { 1, won }, new[] { AchivmentsController.playedHands, AchivmentsController.handsWons });
	}

	[Fact]
	public void ASecondBattleOnTheSameTableDealsAndSettlesAgain()
	{
		Start();
		Showdown("h2 s5 c9 qj hk", "c3 q4", "s3 h4");
		// A second StartBattle after settlement reaches the same 2/2/0 state 1.8 s later.
		Do("click StartBattle", "wait 1.8");
		Assert.Equal(new[] { 2, 2, 0 }, new[] { Shown(Battle.mys), Shown(Battle.battles), Shown(Battle.sets) });
		Do("wait 7");
		Assert.Equal(5, Shown(Battle.sets));
		Assert.Equal(2, AchivmentsController.playedHands);
	}

	[Fact]
	public void BattleResultsChooseTheNextStakeThenReplayOrGoToTheLobby()
	{
		Start();
		Showdown("h2 s5 c9 qj hk", "c3 q4", "s3 h4");
		Do("pick Canvas/Battle/Results/BuyIn/Dropdown 1", "click KloseBattleResults");
		Assert.False(Active("Canvas/Battle/Results"));
		Assert.True(Active("Canvas/Battle/BuyIn"));
		Do("click NextGame");
		// Index 1 picks a 200 stake. The draw's 100 had brought the balance back to 1000, so 800
		// remains, and LobbyGo returns the stake.
		Assert.Equal(800, Main.totalMoney);
		Assert.Equal(200, Main.money);
		Assert.True(Active("Canvas/Battle"));
		Do("wait 2", "click LobbyGo");
		Assert.Equal(1000, Main.totalMoney);
		Assert.True(Active("Canvas/Lobby") && !Active("Canvas/Battle"));
	}
}
