/*
 * Unit tests for rules that need no scene: language lines, money formatting and the three payout
 * tables per combination.
 */
using Xunit;

public class RulesTests
{
	[Fact]
	public void LanguageLinesSetKnownKeysAndLeaveTheRestEnglish()
	{
		// Keys match ignoring case, and the value is everything after the first equals sign,
		// trimmed. Unknown keys and lines without an equals sign are skipped.
		LanguageKontrol lang = new LanguageKontrol("OK= Раздать=сейчас \nbogus=1\nno equals sign\ncheck=Чек");
		Assert.Equal(new[] { "Раздать=сейчас", "Чек", "Bet" }, new[] { lang.ok, lang.check, lang.bet });
	}

	[Theory]
	[InlineData(-5, "0")]
	[InlineData(999, "999")]
	[InlineData(1000, "1,000")]
	[InlineData(1234567, "1,234,567")]
	public void MoneyIsShownWithThousandsSeparated(long money, string shown)
	{
		// Negative amounts show as 0.
		Assert.Equal(shown, Main.moneyStr(money));
	}

	[Theory]
	[InlineData(Combination.onePair, 100, 0, 1)]
	[InlineData(Combination.twoPairs, 200, 2, 2)]
	[InlineData(Combination.fullHouse, 700, 7, 6)]
	[InlineData(Combination.royalFlush, 99900, 999, 1000)]
	public void BetsBuyInsAndBattlesPayByTheirOwnTables(Combination c, int betWin, float buyIn, float battle)
	{
		Assert.Equal(betWin, new Main.Bet { combination = c, money = 100 }.getWin());
		Assert.Equal(buyIn, Main.Bet.GetPersents(c));
		Assert.Equal(battle, Main.Bet.GetBattlePersents(c));
	}
}
