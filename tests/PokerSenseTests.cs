/*
 * Drives the main Poker Sense mode from lobby to results: saved preferences, stake choice, the
 * nine-card deal and four picks, streets, side bets, the river payout and replay or lobby. Logs
 * reads the hand log rows after the first child. Greyed reports a bet row whose button cannot be
 * pressed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PokerSenseTests : Play
{
	static string[] Logs()
	{
		return Find("Canvas/Logs/Content").Cast<Transform>().Skip(1).Select(t => t.FindChild("Text").GetComponent<Text>().text).ToArray();
	}

	static bool Greyed(string row)
	{
		return !Find("Canvas/Bets/View/" + row).GetComponent<Button>().interactable;
	}

	[Fact]
	public void LobbyOnStartReadsTheSavedGame()
	{
		PlayerPrefs.SetString("money", "4000");
		PlayerPrefs.SetInt("spins", 2);
		PlayerPrefs.SetInt("lives", 4);
		PlayerPrefs.SetInt("progress", 1);
		PlayerPrefs.SetString("buyin", "2000");
		PlayerPrefs.SetFloat("volume", 0.5f);
		Start();
		// money and buyin are saved as strings, the rest as ints and a float.
		Assert.Equal(new long[] { 4000, 2, 4, 1, 2000 }, new long[] { Main.totalMoney, Main.spins, Main.lives, Main.progressLevel, Main.money });
		Assert.Equal(0.5f, Main.GetComponent<AudioSource>().volume);
		Assert.Equal("4,000", Text("Canvas/Bar/Balance"));
		// The look output shows the 2000 buy-in with a space separator, unlike the bar's comma.
		Assert.Contains("[2 000]", Do("look"));
		Assert.Equal(52, Main.masts.Select(m => m.mastType + " " + m.mastNum).Distinct().Count());
		Assert.Contains("Analytics session started", log.ToString());
	}

	[Fact]
	public void StakeOverTheBalanceFallsBackAndAllInStakesTheBalance()
	{
		Start();
		Do("click OpenKash", "wait 0.1");
		Transform list = Find("Canvas/Lobby/Dropdown/Dropdown List"), blocker = Find("Canvas/Lobby/Dropdown/Blocker");
		// An open dropdown puts its blocker directly below the list among the siblings.
		Assert.Equal(list.GetSiblingIndex() - 1, blocker.GetSiblingIndex());
		// Index 6 asks for more than the 1000 balance, so the list closes, the value returns to 0
		// (100) and NoMoney shows. Index 7 is all in and stakes all 1000.
		Do("pick Canvas/Lobby/Dropdown 6");
		Assert.Null(Find("Canvas/Lobby/Dropdown/Dropdown List"));
		Assert.Equal(0, Find("Canvas/Lobby/Dropdown").GetComponent<Dropdown>().value);
		Assert.Equal(100, Main.money);
		Assert.True(Active("Canvas/NoMoney"));
		Do("pick Canvas/Lobby/Dropdown 7");
		Assert.Equal(1000, Main.money);
		Assert.False(Active("Canvas/NoMoney"));
		Deal("c2 q3 h4 s7 c9 qt hk c3 s5");
		Do("click NextStreet", "click NextStreet", "click NextStreet", "wait 2", "click OpenKash", "wait 0.1");
		Assert.Equal(Find("Canvas/Results/BuyIn/Dropdown/Dropdown List").GetSiblingIndex() - 1, Find("Canvas/Results/BuyIn/Dropdown/Blocker").GetSiblingIndex());
	}

	[Fact]
	public void DealTakesTheBuyInAndSendsNineCardsFaceDown()
	{
		Start();
		Do("click StartGame");
		Transform[] cards = Find("Table/Root").Cast<Transform>().ToArray();
		Assert.Equal(900, Main.totalMoney);
		Assert.Equal(Enumerable.Range(1, 9).Select(i => "Pos" + i), cards.Select(c => c.name));
		Assert.All(cards, c => Assert.Equal("bak", c.GetComponent<SpriteRenderer>().sprite.name));
		Assert.Equal("Buy In: 100", Logs().Single());
		Do("wait 2");
		// Each card is checked against its target, indexed by the digit in its name ("Pos3" gives
		// index 2), and its SmoothTranslate must be gone.
		Assert.All(cards, c => Assert.True(c.position == Main.toPoses[c.name[3] - '1'].position && c.GetComponent<SmoothTranslate>() == null));
	}

	[Fact]
	public void PicksPutTwoAwayAndMakeTheHandThenThePreflopIsRated()
	{
		Start();
		Deal("c2 q3 hj sj c5 s8 h9 qk c4");
		// The first two picks go to remm and the next two to mym. A jack pair rates onePair, and
		// only that row's Ok tick is on.
		Assert.Equal(Cards("c2 q3"), Main.remm);
		Assert.Equal(Cards("hj sj"), Main.mym);
		Assert.Equal(new[] { Combination.onePair }, Main.combinations);
		Assert.Equal("Preflop: One Pair", Logs().Last());
		Assert.Equal("One Pair", Text("Canvas/Hand/Combination"));
		Assert.Equal(new[] { "One Pair" }, Main.kombUIs.Where(k => k.transform.FindChild("Ok").GetComponent<Image>().enabled).Select(k => k.name));
	}

	[Fact]
	public void StreetsAreShownRatedAndLoggedUpToTheRiver()
	{
		Start();
		Deal("c2 q3 hj sj c5 s8 h9 qk c4");
		Do("click NextStreet");
		// The first NextStreet reveals three board cards and leaves two face down. The log's first
		// two entries are the buy-in and the preflop.
		Assert.Equal(new[] { "c5", "s8", "h9", "bak", "bak" }, Main.sets.Select(s => s.sprite.name));
		Do("click NextStreet", "click NextStreet", "click NextStreet");
		Assert.Equal(new[] { "Flop: One Pair", "Turn: One Pair", "River: One Pair" }, Logs().Skip(2).Take(3));
		Assert.Equal(Cards("c5 s8 h9 qk c4").Select(c => c.sprite), Main.sets.Select(s => s.sprite));
		Assert.Equal(new[] { "c2", "q3" }, Main.rems.Select(r => r.sprite.name));
	}

	[Fact]
	public void BetsAreBookedOnTheNextStreetAndPayOnAHit()
	{
		Start();
		Deal("c2 q3 hj sj c5 h5 h9 qk c4");
		Do("click ShowBets");
		// One Pair is already held, so its row is greyed.
		Assert.True(Greyed("One Pair"));
		Do("click BetKombSel Canvas/Bets/View/Two Pairs", "click MakeBet", "click BetMonSel Canvas/Bets/Bets/Viewport/Content/100", "click MakeBet false");
		Assert.Equal(800, Main.totalMoney);
		// After MakeBet false the two-pairs hit is already paid: the 100 buy-in, plus the 200 win,
		// plus the 100 stake back.
		Assert.Equal(100 + 2 * 100 + 100, Main.money);
		Do("click ShowBets", "click BetKombSel Canvas/Bets/View/Flush", "click MakeBet", "click BetMonSel Canvas/Bets/Bets/Viewport/Content/100", "click MakeBet true");
		Assert.Equal(700, Main.totalMoney);
		Do("click ShowBets");
		// After MakeBet true only the stake is taken. A 10 000 stake over the 700 balance is
		// refused, leaving one bet.
		Assert.True(Greyed("Flush") && Greyed("Two Pairs") && !Greyed("Straight"));
		Do("click BetKombSel Canvas/Bets/View/Straight", "click MakeBet", "click BetMonSel Canvas/Bets/Bets/Viewport/Content/10 000", "click MakeBet false");
		Assert.Equal(700, Main.totalMoney);
		Assert.Single(Main.bets);
		Do("click loseBet");
		Assert.True(Active("Canvas/Hand/Buttons") && !Active("Canvas/Bets"));
	}

	[Fact]
	public void AnAllInBetOfMillionsOnARoyalFlushPaysInFull()
	{
		PlayerPrefs.SetString("money", "3000000");
		Start();
		Deal("c2 q3 ht hj hq hk ha c4 s7");
		long stake = Main.totalMoney;
		Do("click ShowBets", "click BetKombSel Canvas/Bets/View/Royal flush", "click MakeBet", "click BetMonSel Canvas/Bets/Bets/Viewport/Content/all in", "click MakeBet false");
		Assert.Equal(0, Main.totalMoney);
		// stake is 2,999,900, and the royal flush returns 1000 × stake (999 × win plus the stake).
		// That is about 3 billion, beyond int's range.
		Assert.Equal(100 + 1000 * stake, Main.money);
	}

	[Fact]
	public void RiverPaysTheBuyInByTheCombinationAndShowsTheResults()
	{
		Start();
		Deal("c2 q3 hj h2 h5 h9 hk c4 s7", 200);
		Do("click NextStreet", "click NextStreet", "click NextStreet");
		// The flush pays 5 × the 200 buy-in on top of it, 1,200, shown with 1,000 as the total
		// won.
		Assert.Equal(200 + 5 * 200, Main.money);
		Assert.Equal(new[] { "Buy In 200", "1,200 Won", "Won:", "1,000" }, new[] { "FirstBet", "FirstWin", "TotalLabel", "Total" }.Select(t => Text("Canvas/Results/Popup/" + t)));
		Assert.False(Active("Canvas/Results"));
		Do("wait 2");
		Assert.True(Active("Canvas/Results/Popup/Won"));
		Assert.Equal(Main.winAu, Played);
		Assert.Equal("2,000", Text("Canvas/Bar/Balance"));
		// The dropdown starts on index 1, the 200 stake just played.
		Assert.Equal(1, Main.resultDownUI.GetComponent<Dropdown>().value);
		Do("click ToggleLogs", "click KloseResults");
		Assert.True(Active("Canvas/Logs") && !Active("Canvas/Results/Popup"));
	}

	[Fact]
	public void NextGameReplaysWithTheChosenStakeAndTheLobbyWaits()
	{
		Start();
		Deal("c2 q3 h4 s7 c9 qt hk c3 s5");
		Do("click NextStreet", "click NextStreet", "click NextStreet", "wait 2");
		Assert.Equal(0, Main.money);
		Assert.True(Active("Canvas/Results/Popup/Lost"));
		Assert.Equal(Main.loseAu, Played);
		Do("pick Canvas/Results/BuyIn/Dropdown 1", "click NextGame");
		// NextGame takes 200 from 900 and resets the log, and LobbyGo returns it.
		Assert.Equal(700, Main.totalMoney);
		Assert.Equal("Buy In: 200", Logs().Single());
		Do("wait 1", "click LobbyGo");
		Assert.Equal(900, Main.totalMoney);
		Assert.True(Active("Canvas/Lobby"));
		Assert.Equal(0, Find("Table/Root").childCount);
		Main.totalMoney = 800;
		Deal("c2 q3 h4 s7 c9 qt hk c3 s5", 500);
		Do("click NextStreet", "click NextStreet", "click NextStreet", "wait 2", "click NextGame");
		// A 500 stake over the 300 left is refused, yet the table is cleared.
		Assert.True(Active("Canvas/NoMoney"));
		Assert.Equal(300, Main.totalMoney);
		Assert.Equal(0, Find("Table/Root").childCount);
	}

	[Fact]
	public void ResultsAllInStakesTheWholeBalanceAndAStakeOverItIsRefused()
	{
		Start();
		Deal("c2 q3 h4 s7 c9 qt hk c3 s5");
		Do("click NextStreet", "click NextStreet", "click NextStreet", "wait 2", "pick Canvas/Results/BuyIn/Dropdown 6", "click NextGame");
		Assert.True(Active("Canvas/NoMoney"));
		Do("pick Canvas/Results/BuyIn/Dropdown 7", "click NextGame");
		Assert.Equal(0, Main.totalMoney);
		Assert.Equal("Buy In: 900", Logs().Single());
	}
}
