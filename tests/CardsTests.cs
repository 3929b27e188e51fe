/*
 * Unit tests for the hand evaluator in Mast and the winner rule in BattlePlayer, run without a
 * scene. Cards builds cards from rank-then-suit codes, and Found joins the combinations
 * Mast.combination reports. Ranks turns returned cards back into rank letters, and Player fills a
 * BattlePlayer with seven cards for getWinner.
 */
using System.Linq;
using Xunit;

public class CardsTests
{
	/// <summary>
	/// A character's index here is cast straight to MastNum, so '2' is 0 and 'A' is 12. Suits
	/// follow "hdsc" the same way.
	/// </summary>
	const string RankChars = "23456789TJQKA";

	/// <summary>
	/// Cards from "Ah Ts 2c": rank 2-9, T, J, Q, K, A, then suit h, d, s, c.
	/// </summary>
	static Mast[] Cards(string s) => s.Split(' ').Select(c => new Mast {
		mastNum = (MastNum)RankChars.IndexOf(c[0]),
		mastType = (MastType)"hdsc".IndexOf(c[1]),
	}).ToArray();

	static string Ranks(Mast[] cards) => string.Concat(cards.Select(m => RankChars[(int)m.mastNum]));

	static string Found(string cards, bool anyPair) => string.Join(",", Mast.combination(Cards(cards), anyPair));

	/// <summary>
	/// anyPair is on, so any pair counts. An ace can start a straight (A2345) but not wrap (QKA23),
	/// and six or seven cards are accepted. A full house also lists twoPairs, while four of a kind
	/// with a lone king does not.
	/// </summary>
	[Theory]
	[InlineData("2h 7d 9s Jc 4h", "")]
	[InlineData("9h 9d 2s 5c Kh", "onePair")]
	[InlineData("9h 9d 2s 2c Kh", "onePair,twoPairs")]
	[InlineData("9h 9d 9s 2c Kh", "onePair,threeOfKind")]
	[InlineData("5h 6d 7s 8c 9h", "straight")]
	[InlineData("Ah 2d 3s 4c 5h Kd", "straight")]
	[InlineData("Qh Kd As 2c 3h", "")]
	[InlineData("2h 7h 9h Jh 4h 3d", "flush")]
	[InlineData("9h 9d 9s 2c 2h", "onePair,twoPairs,threeOfKind,fullHouse")]
	[InlineData("9h 9d 9s 9c Kh", "onePair,threeOfKind,fourOfKind")]
	[InlineData("5h 6h 7h 8h 9h 2c 2d", "onePair,straight,flush,straightFlush")]
	[InlineData("Ah 2h 3h 4h 5h", "straight,flush,straightFlush")]
	[InlineData("Th Jh Qh Kh Ah", "straight,flush,straightFlush,royalFlush")]
	public void CombinationListsEveryHeldHandOnceWeakestFirst(string cards, string expected)
	{
		Assert.Equal(expected, Found(cards, true));
	}

	/// <summary>
	/// With anyPair off, a lone pair counts only from jacks up: tens give nothing and jacks give
	/// onePair. Two pairs and trips count anyway, and a full house of tens and jacks still lists
	/// onePair from the jacks.
	/// </summary>
	[Theory]
	[InlineData("Th Td 2s 5c Kh", false, "")]
	[InlineData("Th Td 2s 5c Kh", true, "onePair")]
	[InlineData("Jh Jd 2s 5c 3h", false, "onePair")]
	[InlineData("Th Td 2s 2c 9h", false, "twoPairs")]
	[InlineData("Th Td Ts 2c 2h", false, "twoPairs,threeOfKind,fullHouse")]
	[InlineData("Th Td Ts Jc Jh", false, "onePair,twoPairs,threeOfKind,fullHouse")]
	public void OnePairNeedsJacksOrBetterUnlessAnyPair(string cards, bool anyPair, string expected)
	{
		Assert.Equal(expected, Found(cards, anyPair));
	}

	/// <summary>
	/// Expects the best instance's cards, sorted low to high: the two highest pairs, kings over
	/// nines, the highest straight, and A2345 only when no six makes a higher one. Six hearts yield
	/// their top five. The result is empty when the hand lacks the combination, and for highHand.
	/// </summary>
	[Theory]
	[InlineData(Combination.onePair, "2h 2d 9s 9c 5s", true, "99")]
	[InlineData(Combination.onePair, "Th Td 2s", false, "")]
	[InlineData(Combination.twoPairs, "2h 2d 9s 9c Kh Kd 5s", false, "99KK")]
	[InlineData(Combination.threeOfKind, "9h 9d 9s Kc Kh Kd", false, "KKK")]
	[InlineData(Combination.straight, "4h 5d 6s 7c 8h 9d Ts", false, "6789T")]
	[InlineData(Combination.straight, "Ah 2d 3s 4c 5h Kd", false, "A2345")]
	[InlineData(Combination.straight, "Ah 2d 3s 4c 5h 6d", false, "23456")]
	[InlineData(Combination.flush, "2h 4h 6h 8h Th Qh Ks", false, "468TQ")]
	[InlineData(Combination.fullHouse, "9h 9d 9s Kc Kh Kd 2s", false, "99KKK")]
	[InlineData(Combination.fourOfKind, "9h 9d 9s 9c Kh", false, "9999")]
	[InlineData(Combination.fourOfKind, "9h 9d 9s Kc", false, "")]
	[InlineData(Combination.straightFlush, "5h 6h 7h 8h 9h Th 2c", false, "6789T")]
	[InlineData(Combination.straightFlush, "Ah 2h 3h 4h 5h 6s", false, "A2345")]
	[InlineData(Combination.royalFlush, "9h Th Jh Qh Kh Ah", false, "TJQKA")]
	[InlineData(Combination.royalFlush, "9h Th Jh Qh Kh", false, "")]
	[InlineData(Combination.highHand, "9h Th Jh Qh Kh", false, "")]
	public void GetByCombinationPicksBestInstanceLowestFirst(Combination c, string cards, bool anyPair, string expected)
	{
		Assert.Equal(expected, Ranks(Mast.getByCombination(c, Cards(cards), anyPair)));
	}

	[Theory]
	[InlineData("Three of A Kind", Combination.threeOfKind)]
	[InlineData("3 OF KIND", Combination.threeOfKind)]
	[InlineData("pair", Combination.onePair)]
	[InlineData("2 Pairs", Combination.twoPairs)]
	[InlineData("4 of kind", Combination.fourOfKind)]
	[InlineData("Straight-flush", Combination.straightFlush)]
	[InlineData("Royal Flush", Combination.royalFlush)]
	[InlineData("High card", Combination.nothing)]
	[InlineData("none", Combination.nothing)]
	public void ParseMatchesLongAndShortNamesIgnoringCase(string name, Combination expected)
	{
		// Expects long and short names, digits for counts and any letter case to be accepted. Both
		// "High card" and "none" give nothing.
		Assert.Equal(expected, Mast.parse(name, new LanguageKontrol()));
	}

	[Fact]
	public void CombinationToStringUsesChosenLanguageAndParsesBack()
	{
		// CombinationToString reads the static Main.myLanguage, so it is set first. Each
		// combination from onePair to royalFlush must parse back to itself.
		LanguageKontrol lang = new LanguageKontrol();
		Main.myLanguage = lang;
		Assert.Equal("none", Mast.CombinationToString(Combination.highHand));
		Assert.Equal("Full House", Mast.CombinationToString(Combination.fullHouse));
		for(Combination c = Combination.onePair; c <= Combination.royalFlush; c++)
			Assert.Equal(c, Mast.parse(Mast.CombinationToString(c), lang));
	}

	/// <summary>
	/// board is the five shared cards; each player's hole cards are two more.
	/// </summary>
	[Theory]
	[InlineData("2c 7d 9h Js 4c", "Ah Ad", "Kh Qd", 1)] // pair beats high hand
	[InlineData("2c 7d 9h Js 4c", "Kh Qd", "8d 8s", 2)]
	[InlineData("2c 7d 9h Js 4c", "Jh 3d", "9d Ad", 1)] // pair of jacks beats nines with ace kicker
	[InlineData("2c 7d 9h Js 4c", "Jh Qd", "Jd Kh", 2)] // same pair, hole kicker decides
	[InlineData("2c 7d 9h Js 4c", "Ah 3d", "Kh 3s", 1)] // high hand, higher hole card
	[InlineData("2c 7d 9h Js 4c", "Jh Kd", "Jd Kh", 0)] // same ranks
	[InlineData("Ac Kd Qh Js 9c", "2h 3d", "4h 5d", 0)] // board plays for both
	public void GetWinnerDecidesByCombinationThenCardThenKicker(string board, string hole1, string hole2, int expected)
	{
		// 1 or 2 names the winner and 0 a tie, decided first by combination, then by its cards,
		// then by the hole kicker.
		Assert.Equal(expected, BattlePlayer.getWinner(Player(board, hole1), Player(board, hole2)));
	}

	static BattlePlayer Player(string board, string hole)
	{
		// masts gets the five board cards followed by the two hole cards, and h1 and h2 hold the
		// hole cards alone.
		Mast[] b = Cards(board);
		Mast[] h = Cards(hole);
		BattlePlayer p = new BattlePlayer { h1 = h[0], h2 = h[1] };
		p.masts.AddRange(b.Concat(h));
		return p;
	}
}
