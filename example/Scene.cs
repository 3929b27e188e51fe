/*
 * Builds scene 0 from the indented table: each line becomes an object under the latest object one
 * level up, with the components and marks its words name. Fields marked with = are collected while
 * building and filled afterwards, once the Game object and its scripts exist, by reflection on
 * Main, BattleGame and AchivmentsController. Build then adds generated rows and wires assets,
 * dropdown options and achievement settings the scripts read. Objects are addressed by
 * slash-joined paths through Find and Path, and messages tells Host which message a picked control
 * sends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 0, the engine's part: objects, components and the inspector values the scripts look up.
/// Art and sound are blank placeholders that have only their names.
/// </summary>
public static class Scene
{
	// One object a line, a space of indent a level; an underscore in a name stands for a space.
	// Then components, =field of the game scripts it fills (arrays take one more), >message the
	// control sends when picked, #tag, @x,y local position, - inactive, ! toggle off, "text".
	const string Table = @"
GAv4 GoogleAnalyticsV4
AudioControl AudioSource,DontDestroyScript
Camera Camera #MainCamera
Logo SpriteRenderer,ConstrantToViewSprites
Prefabs -
 WinEffet =Main.winEffetPrefab,BattleGame.winPrefab
  Glow SpriteRenderer
Table
 Cards =kardsScale
  Deal1 @-4,1 =toPoses
  Deal2 @-3,1 =toPoses
  Deal3 @-2,1 =toPoses
  Deal4 @-1,1 =toPoses
  Deal5 @0,1 =toPoses
  Deal6 @1,1 =toPoses
  Deal7 @2,1 =toPoses
  Deal8 @3,1 =toPoses
  Deal9 @4,1 =toPoses
 Away1 @-5,-3 =sePoses
 Away2 @-4,-3 =sePoses
 Hand1 @-0.7,-3.5 =sePoses
 Hand2 @0.7,-3.5 =sePoses
 Battle - =spritesUI
  Board1 SpriteRenderer @-2,0 =BattleGame.sets
  Board2 SpriteRenderer @-1,0 =BattleGame.sets
  Board3 SpriteRenderer @0,0 =BattleGame.sets
  Board4 SpriteRenderer @1,0 =BattleGame.sets
  Board5 SpriteRenderer @2,0 =BattleGame.sets
  Seat1 SpriteRenderer @-4,3 =battles
  Seat2 SpriteRenderer @-3,3 =battles
  Seat3 SpriteRenderer @3,3 =battles
  Seat4 SpriteRenderer @4,3 =battles
  Rival1 SpriteRenderer @-0.5,3 =battles
  Rival2 SpriteRenderer @0.5,3 =battles
  Mine1 SpriteRenderer @-0.5,-3 =BattleGame.mys
  Mine2 SpriteRenderer @0.5,-3 =BattleGame.mys
Game AudioSource,Main,BattleGame,LangSetter,AchivmentsController
Canvas Canvas
 Bar
  Balance Text =totalMoneyTex
  Spins Text =spinsTex
  Shop Button ""Buy""
  Free Button ""Free""
  Achievements Button ""Achievements""
  Progress Button ""Progress""
  Wheel Button ""Spin""
 Lobby =dropDownUI
  Label Text ""Buy In""
  Dropdown Dropdown >SetMoney
   Template Canvas,BuyInSelector -
  PokerSense Button ""Poker Sense""
  PokerBattle Button ""Poker Battle""
 PayTable
 AwayHint =remUI -
  Text Text ""TAKE AWAY 2 CARDS""
 AwayArrow =remUI1 -
 HandHint =handUI -
  Text Text ""TAKE 2 CARDS""
 HandArrow =handUI1 -
 Hand =showUI -
  Combination Text,Animation =Main.kombLab
  Stake Text =Main.moneyTex
  Buttons =buttonsUI
   Check Button ""Check""
   Bet Button ""Bet""
 Bets =betsUI -
  BetText Text
  View
  Bets -
   Viewport
    Content
  Bet Image,Button
   Text Text ""Bet on""
  BetAll Image,Button =betAllStreetsUI
   Text Text ""Bet all streets""
  Close Button ""Close""
 Logs =logsUI -
  Title Text ""Game Logs""
  Content
   Line =uiPrefab -
    Text Text
 Loading =loadingUI -
 NoMoney =noMoney -
  Text Text ""You don't have enough money to make this bet!""
 NoLives =noLives -
  Text Text
 ZeroBalance =zeroBalanse -
  Text Text
 Results =youWon -
  Popup =resultsPopup
   Won Text =Main.winUI - ""Won""
   Lost Text =loseUI - ""Lost""
   FirstBet Text =firstBet
   FirstWin Text =firstWin
   FlopBet Text =flopBet
   FlopWin Text =flopWin
   TurnBet Text =turnBet
   TurnWin Text =turnWin
   RiverBet Text =riverBet
   RiverWin Text =riverWin
   TotalLabel Text =totalWinLab
   Total Text =totalWin
  BuyIn =Main.resultsBuyin
   Dropdown Dropdown =resultDownUI >SetMoneyOnEnt
    Template Canvas,BuyInSelector -
   Play Button ""Play""
  GameLogs Button =logsButton ""Game Logs""
 Shop =shopUI -
  Buy10
   Toggle Toggle ! >ToggleShopItem
   Bak Image
   Text Text ""10 000""
  Buy60
   Toggle Toggle ! >ToggleShopItem
   Bak Image
   Text Text ""60 000""
  Buy130
   Toggle Toggle ! >ToggleShopItem
   Bak Image
   Text Text ""130 000""
  Buy300
   Toggle Toggle ! >ToggleShopItem
   Bak Image
   Text Text ""300 000""
  Buy1200
   Toggle Toggle ! >ToggleShopItem
   Bak Image
   Text Text ""1 200 000""
  Purchase Button ""Buy""
  FirstPurchase Text ""+200 on first purchase""
  Error =purchasingError -
 Free =freebieUI -
  Text Text ""Watch viedo add and get chips""
  Watch Button ""Watch""
 Settings =settingsUI -
  Sound Text ""sound""
  SoundToggle Toggle =settingsSounToggle >ToggleSound
   Text Text ""On""
  Volume Text ""Volume""
  VolumeSlider Slider =volumeSlider >VolumeSlide
  Language Text ""Language""
  LanguageDown Dropdown =languageDown >SetLanguage
  Close Button ""Close""
 Achievements =achievementsUI -
  Title Text ""Achievements""
  List
   Row =prefabUI -
    Text Text
    Prise Text
    Complete Text
    Level1 Toggle !
    Level2 Toggle !
    Level3 Toggle !
    Level4 Toggle !
    Level5 Toggle !
 Unlocked =popupUI -
  Title Text ""Achievement unlocked""
  Text Text
  Prise Text
 Rate =rateUI -
  Text Text ""Rate The Game""
  Rate Button ""Rate""
  Close Button ""Close""
 Wheel =rouletUI -
  Lights Animation =wheelLights
  Arrow =rouletArrowUI
  Spin Button ""Spin""
  FreeSpins Text ""watch viedo ads and get spins""
 Map =mapUI -
  View
   Layout =mapLayoutUI
    Slider
 Battle =myUi -
  Stake Text =BattleGame.moneyTex
  Combination Text =BattleGame.kombLab -
  RivalWon =winFirst -
  SecondWon =winSe -
  ThirdWon =winThree -
  Results =resultsUI -
   Won =BattleGame.winUI -
   Lost =lostUI -
   Label Text =resultsWonLab
   Money Text =resultsMoneyLab
   Bonus Text =winCombinationUI
   BuyIn =BattleGame.resultsBuyin
    Dropdown Dropdown =resultsBuyinUI >SetBuyInOnEnt
    Play Button ""Play""
";

	/// <summary>
	/// The message each control of the scene sends when it is picked.
	/// </summary>
	public static Dictionary<GameObject, string> messages = new Dictionary<GameObject, string>();

	/// <summary>
	/// Shown as pay-table and bet-row text; Mast.parse also maps each name to its Combination,
	/// through a fresh LanguageKontrol, for the pay multiplier.
	/// </summary>
	static readonly string[] combinations = { "One Pair", "Two Pairs", "Three of A Kind", "Straight", "Flush", "Full House", "Four of A Kind", "Straight-flush", "Royal flush" };
	/// <summary>
	/// Options of the three buy-in dropdowns and the stake rows; a row's name is lower-cased with
	/// underscores, e.g. "1 000" becomes "1_000", which Make turns back into "1 000".
	/// </summary>
	static readonly string[] stakes = { "100", "200", "500", "1 000", "2 000", "5 000", "10 000", "all In" };
	/// <summary>
	/// Paired by index with loseSums into map steps, so both need the same length; the map shows
	/// only sums[1] to sums[10].
	/// </summary>
	static readonly int[] sums = { 0, 2000, 5000, 10000, 25000, 50000, 100000, 250000, 500000, 1000000, 5000000 };
	static readonly int[] loseSums = { 1000, 1000, 2000, 3000, 5000, 10000, 20000, 50000, 100000, 200000, 500000 };
	static readonly string[] ranks = { "Beginner", "Amateur", "Semi - Profi", "Professional", "Champion of the country", "Poker Shark", "The Rising Star", "World champion", "Poker Star", "Poker Legend" };
	/// <summary>
	/// Twelve sectors spaced 30 degrees apart go once round the wheel.
	/// </summary>
	static readonly string[] sectors = { "100", "x2", "1k", "200", "500", "x3", "2k", "50", "300", "5k", "150", "250" };
	// Achievement, its type and its levels as needed:award.
	const string Achievements = @"
Play hands|playHands|10:500 50:2000 100:5000 500:20000
Two Pairs|get2Pairs|5:500 25:2000 100:10000
Three of A Kind|get3OfKind|3:500 15:2000 50:10000
Straight|getStraight|2:1000 10:5000 30:20000
Flush|getFlush|2:1000 10:5000 30:20000
Full House|getFullHouse|1:1000 5:5000 20:20000
Four of A Kind|get4OfKind|1:5000 5:20000
Straight-flush|getStraightFlush|1:20000 3:100000
Royal flush|getRoyalFlush|1:100000
Hits On Turn|hittedOnTurn|5:1000 25:5000
Hits On River|hittedOnRiver|5:1000 25:5000
Bank roll|bankRoll|5000:1000 20000:5000 100000:20000 1000000:100000
Hands Won|handsWon|10:1000 50:5000 200:20000";

	/// <summary>
	/// Objects with =fields, in table order; they are bound only after the whole scene exists,
	/// because Bind needs the Game object, which the table makes after some of them, such as
	/// WinEffet and the Deal points.
	/// </summary>
	static List<KeyValuePair<GameObject, string>> binds;
	/// <summary>
	/// Array fields already started in this build; the first bind of each starts from an empty
	/// array, so a rebuilt scene does not append to elements from the previous build.
	/// </summary>
	static HashSet<FieldInfo> arrays;

	public static void Build(int index)
	{
		// Entries of objects from an earlier build are dropped before the new ones are recorded.
		messages.Clear();
		binds = new List<KeyValuePair<GameObject, string>>();
		arrays = new HashSet<FieldInfo>();
		// parents[d] is the latest object at depth d; a line may go at most one level deeper than
		// the line before it.
		List<Transform> parents = new List<Transform>();
		foreach (string line in Table.Split('\n').Where(l => l.Trim().Length > 0))
		{
			// Depth is the number of leading spaces, e.g. "  Glow" is 2, so its parent is
			// parents[1], WinEffet; the list is then cut to two entries and Glow added as
			// parents[2].
			int depth = line.Length - line.TrimStart(' ').Length;
			GameObject go = Make(depth > 0 ? parents[depth - 1] : null, line.Trim());
			parents.RemoveRange(depth, parents.Count - depth);
			parents.Add(go.transform);
		}
		Transform canvas = Find("Canvas");
		foreach (string name in combinations)
		{
			// Make splits on spaces and turns underscores back into spaces, so "Two Pairs" travels
			// as "Two_Pairs".
			string key = name.Replace(' ', '_');
			Transform row = Make(Find("Canvas/PayTable"), key + " Image #kombUI").transform;
			Make(row, "Ok Image");
			Make(row, "Text Text \"" + name + (name == "One Pair" ? " (jack or better)" : "") + "\"");
			// Shows one more than Main.Bet.GetPersents gives for the combination, e.g. 2 is shown
			// as "x3".
			Make(row, "Prise Text \"x" + (Main.Bet.GetPersents(Mast.parse(name, new LanguageKontrol())) + 1) + "\"");
			row = Make(Find("Canvas/Bets/View"), key + " Button").transform;
			Transform layout = Make(row, "Layout").transform;
			Make(layout, "Text Text \"" + name + "\"");
			Make(layout, "Image Image");
			Make(row, "Toggle -");
		}
		foreach (string stake in stakes)
		{
			Transform row = Make(Find("Canvas/Bets/Bets/Viewport/Content"), stake.ToLower().Replace(' ', '_')).transform;
			Make(row, "Toggle -");
			Make(row, "Text Text \"" + stake + "\"");
		}
		for (int i = 0; i < sectors.Length; i++)
		{
			// Sector i sits at angle i times 30 degrees on a circle of radius 2, starting at the
			// top: i=0 gives (0,2), i=3 gives (-2,0); "0.###" keeps at most three decimals, e.g.
			// 1.732.
			double angle = i * Math.PI / 6;
			Make(Find("Canvas/Wheel"), "Sector" + (i + 1) + " Text,CircleCollider2D @" + (-2 * Math.Sin(angle)).ToString("0.###") + "," + (2 * Math.Cos(angle)).ToString("0.###") + " \"" + sectors[i] + "\"");
		}
		for (int n = 1; n <= 10; n++)
		{
			// For n=1 a line sits at y=-1 and its set halfway above at y=-0.5 with ranks[9] and
			// sums[10], so the highest rank and sum come first from the top.
			Make(Find("Canvas/Map/View/Layout"), "Line_(" + n + ") @0,-" + n);
			Transform set = Make(Find("Canvas/Map/View/Layout"), "Set_(" + n + ") @0," + (0.5f - n)).transform;
			Make(set, "Text Text \"" + ranks[10 - n] + "\"");
			Make(set, "Money Text \"" + Main.moneyStr(sums[11 - n]) + "\"");
		}
		GameObject game = Find("Game").gameObject;
		// A word like "Main.winEffetPrefab,BattleGame.winPrefab" fills each listed field with the
		// same object.
		foreach (KeyValuePair<GameObject, string> b in binds)
		{
			foreach (string field in b.Value.Split(','))
			{
				Bind(game, field, b.Key);
			}
		}

		Main main = game.GetComponent<Main>();
		Sprite[] cards = new Sprite[52];
		for (int i = 0; i < 52; i++)
		{
			// i/13 picks the letter from the first string and i%13 from the second, giving 52
			// distinct names, e.g. i=14 gives "q3".
			cards[i] = new Sprite { name = "hqsc"[i / 13] + "23456789tjqka"[i % 13].ToString() };
		}
		main.sprites = cards;
		// Main and BattleGame share one back sprite.
		main.bak = game.GetComponent<BattleGame>().bak = new Sprite { name = "bak" };
		main.disabledButton = new Sprite { name = "disabledButton" };
		main.redButton = new Sprite { name = "redButton" };
		// Each public AudioClip field of Main gets its own clip named after the field.
		foreach (FieldInfo f in typeof(Main).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
		{
			f.SetValue(main, new AudioClip { name = f.Name });
		}
		string locales = System.IO.Path.Combine(AppContext.BaseDirectory, "Locales");
		// OrderBy on a bool puts false first, so English.txt leads and the other files keep their
		// listed order; GetFiles throws when the Locales folder is missing.
		main.locales = Directory.GetFiles(locales, "*.txt").OrderBy(f => System.IO.Path.GetFileName(f) != "English.txt")
			.Select(f => new TextAsset(File.ReadAllText(f)) { name = System.IO.Path.GetFileNameWithoutExtension(f) }).ToArray();
		main.mapSteps = sums.Select((s, i) => new Main.MapStep { sum = s, loseSum = loseSums[i] }).ToArray();
		foreach (string path in new[] { "Canvas/Lobby/Dropdown", "Canvas/Results/BuyIn/Dropdown", "Canvas/Battle/Results/BuyIn/Dropdown" })
		{
			// Each dropdown gets its own new list built from stakes.
			Find(path).GetComponent<Dropdown>().options = stakes.Select(s => new Dropdown.OptionData(s)).ToList();
		}
		Find("Canvas/Lobby/Dropdown").GetComponent<Dropdown>().template = Find("Canvas/Lobby/Dropdown/Template");
		Find("Canvas/Results/BuyIn/Dropdown").GetComponent<Dropdown>().template = Find("Canvas/Results/BuyIn/Dropdown/Template");
		Find("Canvas/Settings/VolumeSlider").GetComponent<Slider>().value = 1f;
		// Each line is name|type|levels, e.g. "Four of A Kind|get4OfKind|1:5000 5:20000" gives two
		// levels, 1 needed for 5000 and 5 for 20000; the type must spell an AchivmentType value
		// exactly or Enum.Parse throws.
		game.GetComponent<AchivmentsController>().settings = Achievements.Trim().Split('\n').Select(l => l.Split('|')).Select(a => new AchivmentsController.Settings
		{
			name = a[0],
			type = (AchivmentsController.AchivmentType)Enum.Parse(typeof(AchivmentsController.AchivmentType), a[1]),
			levels = a[2].Split(' ').Select(l => new AchivmentsController.Level { needed = int.Parse(l.Split(':')[0]), award = int.Parse(l.Split(':')[1]) }).ToArray()
		}).ToArray();
		LangSetter lang = game.GetComponent<LangSetter>();
		// LangSetter is given the canvas to search for texts itself.
		lang.autoFindTexts = true;
		lang.canvas = canvas;
		Find("Logo").GetComponent<ConstrantToViewSprites>().constrant = new Vector2(0.5f, 1f);
	}

	/// <summary>
	/// Any object of the scene by its path, active or not.
	/// </summary>
	public static Transform Find(string path)
	{
		// Compares every object's full path, inactive ones included; with duplicate paths the
		// first in Engine's list wins, and null comes back when none matches.
		return Engine.All().Select(go => go.transform).FirstOrDefault(t => Path(t) == path);
	}

	public static string Path(Transform t)
	{
		// Names joined with slashes from the root down, e.g. "Prefabs/WinEffet/Glow".
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}

	/// <summary>
	/// Makes one object of the table under parent.
	/// </summary>
	static GameObject Make(Transform parent, string line)
	{
		int quote = line.IndexOf('"');
		// Text runs from the first to the last quote and may hold spaces; only the words before it
		// are parsed.
		string text = quote < 0 ? null : line.Substring(quote + 1, line.LastIndexOf('"') - quote - 1);
		string[] words = (quote < 0 ? line : line.Substring(0, quote)).Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Objects under Canvas, and Canvas itself, get a RectTransform.
		bool ui = parent != null && Path(parent).StartsWith("Canvas") || words[0] == "Canvas";
		GameObject go = new GameObject(words[0].Replace('_', ' '), ui ? new[] { typeof(RectTransform) } : new Type[0]);
		go.transform.SetParent(parent, false);
		foreach (string w in words.Skip(1))
		{
			// The first character picks the meaning; words are handled left to right, so "!" needs
			// its Toggle added by an earlier word, as in "Toggle Toggle !".
			switch (w[0])
			{
				case '=': binds.Add(new KeyValuePair<GameObject, string>(go, w.Substring(1))); break;
				case '>': messages[go] = w.Substring(1); break;
				case '#': go.tag = w.Substring(1); break;
				case '-': go.SetActive(false); break;
				case '!': go.GetComponent<Toggle>().isOn = false; break;
				case '@':
					float[] xy = w.Substring(1).Split(',').Select(float.Parse).ToArray();
					go.transform.localPosition = new Vector3(xy[0], xy[1]);
					break;
				default:
					// Any other word is a comma list of component type names, e.g.
					// "AudioSource,DontDestroyScript".
					foreach (string c in w.Split(','))
					{
						go.AddComponent(Type(c));
					}
					break;
			}
		}
		// Set after the components, so a Text named in the line takes the text; a line without
		// one, such as a Button, gets a Text added.
		if (text != null)
		{
			(go.GetComponent<Text>() ?? go.AddComponent<Text>()).text = text;
		}
		if (ui)
		{
			((RectTransform)go.transform).sizeDelta = new Vector2(100, 1);
		}
		return go;
	}

	static Type Type(string name)
	{
		// Looks up a Component type by simple name in UnityEngine's assembly and the game
		// scripts'; First throws when none matches.
		return new[] { typeof(GameObject).Assembly, typeof(Main).Assembly }.SelectMany(a => a.GetTypes()).First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
	}

	/// <summary>
	/// Fills the field, "Script.field" or the first script's "field", with the object, its transform
	/// or its component of the field's type; an array field takes one more element.
	/// </summary>
	static void Bind(GameObject game, string name, GameObject go)
	{
		// "Main.winUI" names the script; a bare "kardsScale" goes to the first of Main, BattleGame
		// and AchivmentsController with a public field of that name.
		string[] parts = name.Split('.');
		MonoBehaviour script = new[] { typeof(Main), typeof(BattleGame), typeof(AchivmentsController) }
			.Where(t => parts.Length == 1 ? t.GetField(parts[0]) != null : t.Name == parts[0])
			.Select(t => (MonoBehaviour)typeof(GameObject).GetMethod("GetComponent").MakeGenericMethod(t).Invoke(game, null)).First();
		FieldInfo field = script.GetType().GetField(parts[parts.Length - 1]);
		Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
		// The field's element type chooses what is stored: the object, its transform, or its
		// component of that type.
		object value = type == typeof(GameObject) ? go : type == typeof(Transform) ? go.transform : typeof(GameObject).GetMethod("GetComponent").MakeGenericMethod(type).Invoke(go, null);
		if (!field.FieldType.IsArray)
		{
			field.SetValue(script, value);
			return;
		}
		// For toPoses, Deal1 to Deal9 grow the array one at a time, so the elements follow table
		// order.
		Array old = arrays.Add(field) ? Array.CreateInstance(type, 0) : (Array)field.GetValue(script);
		Array grown = Array.CreateInstance(type, old.Length + 1);
		old.CopyTo(grown, 0);
		grown.SetValue(value, old.Length);
		field.SetValue(script, grown);
	}
}
