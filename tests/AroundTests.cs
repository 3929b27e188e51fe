/*
 * Tests of the game outside a hand: settings, language, the progress map, lives and the
 * zero-balance top-up, the rate prompt, click sounds, kept music, the logo and saving on quit.
 * Each test seeds PlayerPrefs where needed and calls Start, with a prefs file path in the save
 * test. It then drives the scene with Do steps such as click, pick, wait and look, and checks
 * scene objects, Main's fields, PlayerPrefs and the log. Values set before Start serve as the
 * saved state the game starts from.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AroundTests : Play
{
	/// <summary>
	/// Looked up on every read, so after a load it gives whichever active Audio object then exists.
	/// </summary>
	static AudioSource Music
	{
		get { return GameObject.Find("Audio").GetComponent<AudioSource>(); }
	}

	[Fact]
	public void SoundAndVolumeApplySaveAndComeBackAfterALoad()
	{
		Start();
		Do("click ToggleSettings", "pick Canvas/Settings/SoundToggle false", "pick Canvas/Settings/VolumeSlider 0.3");
		AudioSource game = Main.GetComponent<AudioSource>();
		Assert.False(game.enabled || Music.enabled);
		Assert.Equal(new[] { 0.3f, 0.3f }, new[] { game.volume, Music.volume });
		Assert.Equal(0, PlayerPrefs.GetInt("sounds"));
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("volume"));
		Do("click LobbyGo");
		// Read again after LobbyGo, since the component held before need not be the one the game
		// now uses.
		game = Main.GetComponent<AudioSource>();
		Assert.False(Find("Canvas/Settings/SoundToggle").GetComponent<Toggle>().isOn || game.enabled || Music.enabled);
		Assert.Equal("Off", Text("Canvas/Settings/SoundToggle/Text"));
		Assert.Equal(new[] { 0.3f, 0.3f, 0.3f }, new[] { game.volume, Music.volume, Find("Canvas/Settings/VolumeSlider").GetComponent<Slider>().value });
	}

	[Fact]
	public void ChosenLanguageReloadsTheLobbyInRussianWithTheSoundOff()
	{
		Start();
		// The short wait after closing the settings gives the lobby time to come back before it is
		// checked.
		Do("click ToggleSettings", "pick Canvas/Settings/SoundToggle false", "pick Canvas/Settings/LanguageDown 1", "click ToggleSettings", "wait 0.1");
		Assert.Equal("Russian", Main.myLanguage.name);
		Assert.True(Active("Canvas/Lobby") && !Active("Canvas/Settings"));
		Assert.Equal(new[] { "Бай-ин", "Покерное чутьё", "Покерная битва", "Купить" }, new[] { "Lobby/Label", "Lobby/PokerSense", "Lobby/PokerBattle", "Bar/Shop" }.Select(p => Text("Canvas/" + p)));
		Assert.Equal("Ва-банк", Find("Canvas/Lobby/Dropdown").GetComponent<Dropdown>().options.Last().text);
		Assert.Equal("Выкл", Text("Canvas/Settings/SoundToggle/Text"));
	}

	[Fact]
	public void MapRaisesTheProgressPlacesTheSliderAndGreysTheRowsPassed()
	{
		PlayerPrefs.SetString("money", "30000");
		PlayerPrefs.SetInt("progress", 1);
		Start();
		Do("click ToggleMap");
		// 30 000 (31 000 with the first bank roll award) is past the thresholds of levels 1 to 4
		// (25 000), short of level 5 (50 000): the slider goes from line 7 (y -7) toward line 6 by
		// the balance / 50 000, both half a line up.
		Assert.Equal(4, Main.progressLevel);
		// Main.totalMoney is read live because the bank roll award has already changed it; the
		// match is to 4 decimal places.
		Assert.Equal(-7 + 0.5f + Main.totalMoney / 50000f, Find("Canvas/Map/View/Layout/Slider").position.y, 4);
		// The same 200/255 conversion, about 0.784 per channel, gives the colour the rows are
		// compared to, so an exact match works.
		Color grey = new Color32(200, 200, 200, 255);
		for (int n = 1; n <= 10; n++)
		{
			// Rows 8 to 10 are expected grey and rows 1 to 7 white.
			Color expected = n > 7 ? grey : Color.white;
			Assert.Equal(expected, Find("Canvas/Map/View/Layout/Set (" + n + ")/Text").GetComponent<Text>().color);
			Assert.Equal(expected, Find("Canvas/Map/View/Layout/Set (" + n + ")/Money").GetComponent<Text>().color);
		}
	}

	[Fact]
	public void LowBalanceSpendsALifeAndTheLastStartsTheWaitForFiveMore()
	{
		PlayerPrefs.SetString("money", "50");
		PlayerPrefs.SetInt("lives", 1);
		PlayerPrefs.SetInt("progress", 2);
		Start();
		// A balance of 50 with one life is topped up to 2000, and that last life is spent.
		Assert.Equal(2000, Main.totalMoney);
		Assert.Equal(0, Main.lives);
		// The lower bound leaves room for the time between Start and this check.
		Assert.InRange((Main.nextLive - DateTime.UtcNow).TotalMinutes, 29.9, 30);
		Assert.Equal("We give you $2000, because your balance is close to zero.", Text("Canvas/ZeroBalance/Text"));
		Do("click CloseCloseToZero", "wait 1");
		Assert.False(Active("Canvas/ZeroBalance"));
		Assert.Equal(0, Main.lives);
		// Putting the next life one second in the past lets the next frame restore them: five, as
		// checked below.
		Main.nextLive = DateTime.UtcNow.AddSeconds(-1);
		Do("wait 0.1");
		Assert.Equal(5, Main.lives);
	}

	[Fact]
	public void NoLivesLeftShowsTheWait()
	{
		PlayerPrefs.SetString("money", "50");
		PlayerPrefs.SetInt("lives", 0);
		// The wait is stored as a UTC file time in a string, 20 minutes ahead.
		PlayerPrefs.SetString("nxtLive", DateTime.UtcNow.AddMinutes(20).ToFileTimeUtc().ToString());
		Start();
		// With no lives left, the balance of 50 is not topped up.
		Assert.Equal(new long[] { 50, 0 }, new long[] { Main.totalMoney, Main.lives });
		// Less than 20 full minutes remain when the text is built, so 19 is expected.
		Assert.Equal("You lost money 5 times, get free chips after 19 minutes", Text("Canvas/NoLives/Text"));
		Do("click CloseNoLives");
		Assert.False(Active("Canvas/NoLives"));
	}

	[Fact]
	public void RatePromptShowsOnceAfterFiftyHandsAndOpensTheStore()
	{
		PlayerPrefs.SetInt("playedHands", 50);
		Start();
		// Fifty saved hands alone do not show the prompt at start; it comes with LobbyGo.
		Assert.False(Active("Canvas/Rate"));
		Do("click LobbyGo");
		Assert.True(Active("Canvas/Rate"));
		Do("click GoRate", "click ToggleRate");
		// The stub's Application.OpenURL logs the link, so the log shows that the store was
		// opened.
		Assert.Contains("OpenURL market://details?id=com.example.cardgame", log.ToString());
		Assert.False(Active("Canvas/Rate"));
		// A second LobbyGo must not bring the prompt back.
		Do("click LobbyGo");
		Assert.False(Active("Canvas/Rate"));
	}

	[Fact]
	public void ClickSoundIsSilentAtStartAndDebounced()
	{
		Start();
		Do("click ButtonPress");
		// Clicks right at start are silent.
		Assert.Null(Played);
		Do("wait 0.2", "click ButtonPress");
		Assert.Equal(Main.buttonPress, Played);
		// Cleared so that a silent click below shows up as null.
		Main.GetComponent<AudioSource>().lastPlayed = null;
		// 0.5 s after a sound the click is still held off; after a further 0.5 s, 1 s in all, it
		// plays again.
		Do("wait 0.5", "click ButtonPress");
		Assert.Null(Played);
		Do("wait 0.5", "click ButtonPress");
		Assert.Equal(Main.buttonPress, Played);
	}

	[Fact]
	public void MusicIsKeptAcrossLoads()
	{
		Start();
		GameObject music = GameObject.Find("Audio");
		Do("click LobbyGo", "wait 0.1");
		// The same Audio object survives the load, and only one DontDestroyScript exists, so no
		// second copy was made.
		Assert.Same(music, GameObject.Find("Audio"));
		Assert.Single(Engine.All(), g => g.GetComponent<DontDestroyScript>() != null);
	}

	[Fact]
	public void LogoIsHeldAtItsScreenPoint()
	{
		Start();
		Find("Camera").position = new Vector3(1, 2, -10);
		Find("Logo").position = new Vector3(9, 9, 9);
		Do("wait 0.1");
		// With an orthographic size of 5 on the 720 by 1280 screen, the top centre is (1, 7) in
		// the world for a camera at (1, 2).
		Vector3 point = Camera.main.ScreenToWorldPoint(new Vector3(0.5f * Screen.width, Screen.height));
		Assert.Equal(new Vector3(point.x, point.y, 0), Find("Logo").position);
	}

	[Fact]
	public void QuittingMidHandReturnsTheStakeAndSavesTheGameForARestart()
	{
		string path = Path.GetTempFileName();
		Start(path);
		Main.totalMoney = 4000;
		Main.lives = 2;
		Main.spins = 1;
		Do("click ToggleMap", "pick Canvas/Lobby/Dropdown 3", "click StartGame", "wait 1");
		// A 1000 buy-in has been taken from the 4000.
		Assert.Equal(3000, Main.totalMoney);
		DateTime nextLive = Main.nextLive;
		Engine.Quit();
		// Quitting mid hand saves the balance with the stake returned, the buy-in and the
		// next-life time.
		Assert.Equal(new[] { "4000", "1000", nextLive.ToFileTimeUtc().ToString() }, new[] { "money", "buyin", "nxtLive" }.Select(PlayerPrefs.GetString));
		Assert.Equal(new[] { 2, 1, 1 }, new[] { "lives", "spins", "progress" }.Select(PlayerPrefs.GetInt));
		Start(path);
		// The restart restores the balance, the hand's 1000, lives, spins and progress.
		Assert.Equal(new long[] { 4000, 1000, 2, 1, 1 }, new long[] { Main.totalMoney, Main.money, Main.lives, Main.spins, Main.progressLevel });
		Assert.Equal(nextLive, Main.nextLive);
		Do("pick Canvas/Lobby/Dropdown 2", "click StartBattle", "wait 3");
		Engine.Quit();
		Start(path);
		Assert.Contains("[500]", Do("look"));
		// The temp file is removed only when every assert has passed.
		File.Delete(path);
	}
}
