/*
 * Tests the features around the table: achievements and awards, the roulette wheel, the daily spin
 * refill, rewarded ads and the chip shop. Row finds an achievement row by title, and Ticks turns
 * its visible level toggles into x for on and - for off.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class TableSideTests : Play
{
	static Transform Row(string name)
	{
		return Find("Canvas/Achievements/List").Cast<Transform>().Single(r => r.name == "Row(Clone)" && r.FindChild("Text").GetComponent<Text>().text == name);
	}

	static string Ticks(Transform row)
	{
		return string.Concat(row.Cast<Transform>().Where(t => t.name.StartsWith("Level") && t.gameObject.activeSelf).Select(t => t.GetComponent<Toggle>().isOn ? "x" : "-"));
	}

	static void River()
	{
		Do("click NextStreet", "click NextStreet", "click NextStreet");
	}

	[Fact]
	public void AHandToTheRiverReachesALevelPaysItsAwardAndShowsItInThePopupAndTheMenu()
	{
		// With nine hands saved this hand is the tenth, so its 500 award joins the 900 left after
		// the lost buy-in.
		PlayerPrefs.SetInt("playedHands", 9);
		Start();
		Deal("c2 q3 h4 s7 c9 qt hk c3 s5");
		River();
		Assert.Equal(900 + 500, Main.totalMoney);
		Assert.Equal("1,400", Text("Canvas/Bar/Balance"));
		Assert.True(Active("Canvas/Unlocked"));
		Assert.Equal(new[] { "Play hands x 10", "+500" }, new[] { "Text", "Prise" }.Select(t => Text("Canvas/Unlocked/" + t)));
		// The popup stays between 4.9 and 5.1 s.
		Do("wait 4.9");
		Assert.True(Active("Canvas/Unlocked"));
		Do("wait 0.2");
		Assert.False(Active("Canvas/Unlocked"));
		Do("click LobbyGo", "click ToggleAchievements");
		Assert.True(Active("Canvas/Achievements"));
		Transform row = Row("Play hands");
		// The row shows 10 / 50 and a 2,000 prize with one of four levels ticked, and both counts
		// are saved.
		Assert.Equal(new[] { "10 / 50", "2,000" }, new[] { "Complete", "Prise" }.Select(t => row.FindChild(t).GetComponent<Text>().text));
		Assert.Equal("x---", Ticks(row));
		Assert.Equal(new[] { 10, 1 }, new[] { "playedHands", "playedHandsLev" }.Select(PlayerPrefs.GetInt));
	}

	[Fact]
	public void FlushesReachAFlushLevelAndPayItsAward()
	{
		// One flush is saved, and this hand's flush makes two, reaching level 1 and its 1000
		// award.
		PlayerPrefs.SetInt("playedHands", 0);
		PlayerPrefs.SetInt("flushs", 1);
		Start();
		Deal("c2 q3 hj h2 h5 h9 c4 s7 hk");
		River();
		Assert.Equal(Combination.flush, Main.combinations.Last());
		Assert.Equal(1, AchivmentsController.flushsLev);
		Assert.Equal(900 + 1000, Main.totalMoney);
		Do("click LobbyGo", "click ToggleAchievements");
		Transform row = Row("Flush");
		Assert.Equal("2 / 10", row.FindChild("Complete").GetComponent<Text>().text);
		Assert.Equal("x--", Ticks(row));
	}

	[Fact]
	public void ASpinCostsASpinTurnsTheArrowAndAddsTheSectorUnderIt()
	{
		Start();
		Do("click ToggleRoulete");
		Assert.True(Active("Canvas/Wheel"));
		Do("click SpinPress", "wait 1");
		Transform arrow = Find("Canvas/Wheel/Arrow");
		float z = arrow.eulerAngles.z;
		// After 1 s the arrow has turned more than a degree either way.
		Assert.True(Math.Min(z, 360 - z) > 1);
		Do("wait 6");
		z = arrow.eulerAngles.z;
		// There are twelve 30° sectors, so z = 95 rounds to 3 and gives Sector4. xN adds 1000 × (N
		// − 1), Nk adds N thousand, and a plain number is added as is.
		string label = Text("Canvas/Wheel/Sector" + ((int)Math.Round(z / 30) % 12 + 1));
		long won = label[0] == 'x' ? 1000 * (label[1] - '1') : label.EndsWith("k") ? 1000 * int.Parse(label.TrimEnd('k')) : int.Parse(label);
		Assert.Equal(1000 + won, Main.totalMoney);
		Assert.Equal(2, Main.spins);
		Assert.Equal("2 spins", Text("Canvas/Bar/Spins"));
	}

	[Theory]
	[InlineData("250", 1250)]
	[InlineData("x2", 2000)]
	[InlineData("3k", 4000)]
	[InlineData("zero", 1000)]
	public void SectorLabelsAddMultiplyOrAddThousands(string label, long balance)
	{
		Start();
		// Every sector gets one label, so the result doesn't depend on where the arrow stops. The
		// win sound is expected only when the balance rose.
		foreach (Transform sector in Find("Canvas/Wheel").Cast<Transform>().Where(t => t.name.StartsWith("Sector")))
		{
			sector.GetComponent<Text>().text = label;
		}
		Do("click ToggleRoulete", "click SpinPress", "wait 7");
		Assert.Equal(balance, Main.totalMoney);
		Assert.Equal(balance > 1000 ? Main.winAu : Main.loseAu, Played);
	}

	[Theory]
	[InlineData(49, 3)]
	[InlineData(1, 1)]
	public void SpinsRefillToThreeOnceADay(int hoursAgo, int spins)
	{
		PlayerPrefs.SetInt("spins", 1);
		// yesterday is a float file time. Set 49 hours ago, it refills 1 spin to 3, while 1 hour
		// ago keeps 1. The 2-hour window allows for float rounding.
		PlayerPrefs.SetFloat("yesterday", DateTime.UtcNow.AddHours(-hoursAgo).ToFileTimeUtc());
		Start();
		Assert.Equal(spins, Main.spins);
		Assert.True(DateTime.UtcNow - DateTime.FromFileTimeUtc((long)PlayerPrefs.GetFloat("yesterday")) < TimeSpan.FromHours(2));
	}

	[Fact]
	public void AWatchedAdGivesChipsOrASpinAndIsLogged()
	{
		Start();
		Do("click ToggleFreebie");
		Assert.True(Active("Canvas/Free"));
		Do("click ShowUnityAd", "click ShowUnityAdRoulete");
		// The money ad adds 1000 and the spin ad one spin, and the analytics text lands in Play's
		// captured log.
		Assert.Equal(new long[] { 2000, 4 }, new long[] { Main.totalMoney, Main.spins });
		Assert.Equal(new[] { "2,000", "4 spins" }, new[] { Text("Canvas/Bar/Balance"), Text("Canvas/Bar/Spins") });
		Assert.Contains("Analytics event Advertisement / Viewed / For get money / 1", log.ToString());
		Assert.Contains("Analytics event Advertisement / Viewed / For get spins / 1", log.ToString());
	}

	[Theory]
	[InlineData(ShowResult.Skipped, "Skiped")]
	[InlineData(ShowResult.Failed, "Failed")]
	public void ASkippedOrFailedAdGivesNothingButIsLogged(ShowResult result, string logged)
	{
		Start();
		// The result is sent straight to the Game object.
		GameObject.Find("Game").SendMessage("HandleShowResult", result);
		Assert.Equal(new long[] { 1000, 3 }, new long[] { Main.totalMoney, Main.spins });
		Assert.Contains("Analytics event Advertisement / " + logged + " / For get money / 1", log.ToString());
	}

	[Fact]
	public void TheShopSelectsOneItemAndAnUnpaidPurchaseShowsTheError()
	{
		Start();
		Do("click ToggleShop", "pick Canvas/Shop/Buy10/Toggle true", "pick Canvas/Shop/Buy60/Toggle true");
		Assert.True(Active("Canvas/Shop") && !Active("Canvas/Lobby"));
		// Picking Buy60 unselects Buy10.
		Assert.Equal(new[] { "Buy60" }, Find("Canvas/Shop").Cast<Transform>().Where(b => b.FindChild("Toggle")?.GetComponent<Toggle>().isOn == true).Select(b => b.name));
		Do("click MakeBuy");
		// Start leaves paying false, so Error shows and the balance holds, and reopening the shop
		// hides it.
		Assert.True(Active("Canvas/Shop/Error"));
		Assert.Equal(1000, Main.totalMoney);
		Do("click ToggleShop", "click ToggleShop");
		Assert.False(Active("Canvas/Shop/Error"));
	}

	[Theory]
	[InlineData(10)]
	[InlineData(60)]
	[InlineData(130)]
	[InlineData(300)]
	[InlineData(1200)]
	public void APaidPurchaseAddsTheItemsChips(int n)
	{
		Start();
		UnityPurchasing.paying = true;
		Do("click ToggleShop", "pick Canvas/Shop/Buy" + n + "/Toggle true", "click MakeBuy");
		// Item n adds n × 1000 chips.
		Assert.Equal(1000 + n * 1000L, Main.totalMoney);
		Assert.Equal(Main.moneyStr(Main.totalMoney), Text("Canvas/Bar/Balance"));
		Assert.False(Active("Canvas/Shop/Error"));
	}
}
