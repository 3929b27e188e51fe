/*
 * Runs one hand of a card-betting game together with its lobby, shop, map, roulette and settings
 * screens. OnEnable restores balance, lives, spins, progress and settings from PlayerPrefs, builds
 * a 52-card deck from sprite names, picks a stake, and starts the next hand at once when the scene
 * was reloaded from a finished hand. StartGame deals nine cards, and the player's four picks in
 * SelOnStart set two cards aside and keep two as the hand. Update then reveals the five-card board
 * through Shows, which NextStreet and MakeBet advance one street at a time, settling side bets on
 * combinations and building a win/loss summary at the river. Static fields carry balance, stake,
 * lives and language across scene reloads, and OnDestroy writes them back to PlayerPrefs.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class Main : MonoBehaviour {
    [HideInInspector]
    public Mast[] masts;
    /// <summary>
    /// Renderers for the nine dealt cards in deal order, filled by StartGame; allm holds the card
    /// behind each one at the same index.
    /// </summary>
    public SpriteRenderer[] alls = new SpriteRenderer[9];
    /// <summary>
    /// The two cards the player keeps (picks three and four in SelOnStart); mym is the parallel
    /// card data.
    /// </summary>
    public SpriteRenderer[] mys = new SpriteRenderer[2];
    /// <summary>
    /// The five cards left on the table, gathered by Shows from alls minus the picked indices; setm
    /// is filled in the same order, so index k of both is the k-th board card.
    /// </summary>
    public SpriteRenderer[] sets = new SpriteRenderer[5];
    /// <summary>
    /// The first two picks, which are set aside and only turned face up when the river is shown;
    /// remm holds their cards.
    /// </summary>
    public SpriteRenderer[] rems = new SpriteRenderer[2];
    [HideInInspector]
    public Mast[] allm = new Mast[9];
    [HideInInspector]
    public Mast[] setm = new Mast[5];
    [HideInInspector]
    public Mast[] remm = new Mast[2];
    [HideInInspector]
    public Mast[] mym = new Mast[2];
    [HideInInspector]
    public Mast[] Set;
    /// <summary>
    /// Set by Update once the deal delay runs out; OnDestroy reads it to decide whether the current
    /// stake goes back to the balance.
    /// </summary>
    public static bool gameStart;
    public static Main main;
    /// <summary>
    /// Buy-in of the current hand. It feeds the stake label and is the base that the river
    /// multiplier is applied to.
    /// </summary>
    public static long startMoney;
    /// <summary>
    /// When true on enable, the stake picker is skipped and a hand starts at once with oltStavka.
    /// It is set at the end of OnEnable and cleared by LobbyGo, by a language change, by the rate
    /// prompt and by a balance under 100 at destroy.
    /// </summary>
    public static bool notShownMoneys;
    public static bool isBattle;

    public Transform[] toPoses;
    public Transform[] sePoses;
    private List<GameObject> buis = new List<GameObject>();
    /// <summary>
    /// Seconds the roulette arrow takes to stop. It is both the starting value of rolTimeCurr and
    /// the divisor in the easing step.
    /// </summary>
    private float rolTime = 6;

    /// <summary>
    /// Indices into alls that the player picked; Shows skips them when it lays out the board.
    /// </summary>
    private List<int> onRemove = new List<int>();
    /// <summary>
    /// Count of board cards to reveal: -1 before any reveal, then 3 for the flop, 4 for the turn
    /// and 5 for the river.
    /// </summary>
    private int shows = -1;

    public Sprite[] sprites;
    public Sprite bak;
    public Sprite disabledButton;
    public Sprite redButton;

    public GameObject winEffetPrefab;

    public GameObject showUI;
    public GameObject remUI;
    public GameObject remUI1;
    public GameObject handUI;
    public GameObject handUI1;
    public GameObject dropDownUI;
    public GameObject buttonsUI;
    public GameObject kombLab;
    public Text moneyTex;
    public Text totalMoneyTex;
    public Text spinsTex;

    public GameObject uiPrefab;

    public GameObject loadingUI;
    public GameObject logsUI;
    public GameObject noMoney;
    public GameObject betsUI;
    public GameObject betAllStreetsUI;
    public GameObject winUI;
    public GameObject loseUI;
    public GameObject resultsPopup;
    public GameObject resultsBuyin;
    public GameObject logsButton;
    public GameObject noLives;
    public GameObject betsUIPref;
    public GameObject zeroBalanse;
    public GameObject youWon;
    public GameObject resultDownUI;
    public GameObject shopUI;
    public GameObject purchasingError;
    public GameObject freebieUI;
    public GameObject settingsUI;
    public GameObject settingsSounToggle;
    public GameObject volumeSlider;
    public GameObject languageDown;
    public GameObject achievementsUI;
    public GameObject rateUI;
    public GameObject wheelLights;
    public GameObject rouletUI;
    public GameObject rouletArrowUI;
    public GameObject mapUI;
    public GameObject mapLayoutUI;

    private List<GameObject> wins = new List<GameObject>();
    private List<int> enPoses = new List<int>();
    public List<GameObject> uis = new List<GameObject>();
    private bool kashShow;
    public Transform kardsScale;
    [HideInInspector]
    public GameObject[] kombUIs;

    public Text firstBet;
    public Text firstWin;
    public Text flopBet;
    public Text flopWin;
    public Text turnBet;
    public Text turnWin;
    public Text riverBet;
    public Text riverWin;
    public Text totalWinLab;
    public Text totalWin;

    private long FirstBet;
    private long FirstWin;
    private long FlopBet;
    private long FlopWin;
    private long TurnBet;
    private long TurnWin;
    private long RiverBet;
    private long RiverWin;
    private long TotalSpent;

    public AudioClip openkart;
    public AudioClip giveon;
    public AudioClip betAu;
    public AudioClip winAu;
    public AudioClip loseAu;
    public AudioClip buttonPress;
    public AudioClip wheel;

    private Transform parents;

    public static LanguageKontrol myLanguage;

    private int s = 0;
    public TextAsset[] locales;

    [System.Serializable]
    public class MapStep 
    {
        /// <summary>
        /// sum is the balance needed to pass the next rung in UpdMap; loseSum is the balance handed
        /// back when the player drops below 100 while on this rung.
        /// </summary>
        public int sum, loseSum;
    }

    private ShopPurchasing purhase;
    public GoogleAnalyticsV4 googleAnalytics;

    [System.Serializable]
    public class Bet {
        public Combination combination;
        public long money;
        public bool isWin;
        public bool allStreets = false;

        /// <summary>
        /// The win is cut to whole chips after multiplying.
        /// </summary>
        public long getWin() {
            // Example: a 100 bet on a flush gives 5 × 100 = 500 here, and Shows adds the 100 stake
            // on top when it pays out.
            return (long)(getPersents() * (double)money);
        }

        /// <summary>
        /// Same as the static table except for one pair, which pays 1 here instead of 0. A 100 bet
        /// on one pair therefore wins 100 more than the stake.
        /// </summary>
        public float getPersents() {
            if (combination == Combination.onePair) {
                return 1;
            }
            return GetPersents(combination);
        }

        /// <summary>
        /// Multiplier on the buy-in at the river and on side-bet stakes. Nothing and one pair give
        /// 0, and any combination without a case (such as highHand) also falls through to 0.
        /// Example: full house with a 200 buy-in gives 1400.
        /// </summary>
        public static float GetPersents(Combination combination) {
            if (combination == Combination.nothing) {
                return 0;
            }
            if (combination == Combination.onePair) {
                return 0;
            }
            if (combination == Combination.twoPairs) {
                return 2.0f;
            }
            if (combination == Combination.threeOfKind) {
                return 3.0f;
            }
            if (combination == Combination.straight) {
                return 4.0f;
            }
            if (combination == Combination.flush) {
                return 5.0f;
            }
            if (combination == Combination.fullHouse) {
                return 7.0f;
            }
            if (combination == Combination.fourOfKind) {
                return 24.0f;
            }
            if (combination == Combination.straightFlush) {
                return 49.0f;
            }
            if (combination == Combination.royalFlush) {
                return 999.0f;
            }
            return 0;
        }

        /// <summary>
        /// Second payout table in which nothing and one pair pay 1, full house 6, four of a kind
        /// 20, straight flush 50 and royal flush 1000.
        /// </summary>
        public static float GetBattlePersents(Combination combination) {
            if (combination == Combination.nothing) {
                return 1;
            }
            if (combination == Combination.onePair) {
                return 1;
            }
            if (combination == Combination.twoPairs) {
                return 2.0f;
            }
            if (combination == Combination.threeOfKind) {
                return 3.0f;
            }
            if (combination == Combination.straight) {
                return 4.0f;
            }
            if (combination == Combination.flush) {
                return 5.0f;
            }
            if (combination == Combination.fullHouse) {
                return 6.0f;
            }
            if (combination == Combination.fourOfKind) {
                return 20.0f;
            }
            if (combination == Combination.straightFlush) {
                return 50.0f;
            }
            if (combination == Combination.royalFlush) {
                return 1000.0f;
            }
            return 0;
        }
    }

    [HideInInspector]
    public List<Bet> bets = new List<Bet>();
    [HideInInspector]
    public Combination[] combinations = new Combination[0];

    public MapStep[] mapSteps = new MapStep[11];

    /// <summary>
    /// plays and playsTim pace the five deal sounds in Update.
    /// </summary>
    private int plays = 0;
    private float playsTim = 0;
    /// <summary>
    /// Player balance, kept static so it survives scene reloads until OnDestroy saves it.
    /// </summary>
    public static long totalMoney = 1000;
    public static int lives = 5;
    public static int spins = 3;
    public static int progressLevel = 0;
    public static long money = 0;
    /// <summary>
    /// Last chosen stake; it becomes the default stake of the next hand.
    /// </summary>
    public static long oltStavka = 100;
    /// <summary>
    /// Cleared after the first enable so the analytics session starts once per process.
    /// </summary>
    public static bool isFirst = true;
    /// <summary>
    /// Time from which lives refill when they reach zero.
    /// </summary>
    public static DateTime nextLive;
    /// <summary>
    /// Stake queued from the result screen: -1 for none, -2 for all-in, a positive value for a set
    /// amount; OnEnable consumes it.
    /// </summary>
    public static int nextMoney = -1;
    /// <summary>
    /// Locale picked in settings that waits to be applied when settings close; empty means nothing
    /// is pending.
    /// </summary>
    private static string newLang = string.Empty;

    /// <summary>
    /// Runs on every scene load. It first restores saved state and statics, then sets up the deck,
    /// language and audio, then resolves the stake, and last either shows the lobby or starts a
    /// hand.
    /// </summary>
    private void OnEnable()
    {
        // kombUIs names are parsed as English combination names in Shows to light up the current
        // one.
        kombUIs = GameObject.FindGameObjectsWithTag("kombUI");
        // The English text is kept statically from the first locale so names can be parsed the
        // same way whatever language is shown.
        if (LanguageKontrol.englishtex == null)
        {
            if (locales.Length > 0)
            {
                LanguageKontrol.englishtex = locales[0].text;
            }
        }
        googleAnalytics = GameObject.Find("GAv4").GetComponent<GoogleAnalyticsV4>();
        // isFirst is static, so later reloads in the same process skip starting another session.
        if (isFirst)
        {
            googleAnalytics.StartSession();
        }
        isFirst = false;
        if (PlayerPrefs.HasKey("progress"))
        {
            progressLevel = PlayerPrefs.GetInt("progress");
        }
        if (PlayerPrefs.HasKey("spins"))
        {
            spins = PlayerPrefs.GetInt("spins");
        }
        // Daily spin refill: if more than a whole day has passed since the stored refill time,
        // spins are topped back up to 3.
        if (PlayerPrefs.HasKey("yesterday"))
        {
            // The refill time is a UTC file-time tick count stored through a float pref.
            long lastRefill = (long)PlayerPrefs.GetFloat("yesterday");
            // Example: spins 1 gives setsTotal 2, so a refill brings spins to 3; with spins
            // already at 3 or more it adds 0.
            int setsTotal = 3;
            setsTotal -= spins;
            if (setsTotal < 0)
            {
                setsTotal = 0;
            }
            TimeSpan sinceRefill = System.DateTime.UtcNow - System.DateTime.FromFileTimeUtc(lastRefill);
            if (sinceRefill.Days > 0)
            {
                spins += setsTotal;
                PlayerPrefs.SetFloat("yesterday", System.DateTime.UtcNow.ToFileTimeUtc());
            }
            PlayerPrefs.SetInt("spins", spins);
        }
        else
        {
            // First run only records the refill time; no spins are added.
            PlayerPrefs.SetFloat("yesterday", System.DateTime.UtcNow.ToFileTimeUtc());
        }
        purhase = new ShopPurchasing();
        purhase.InitializePurchasing();
        // Builds the deck from sprite names: the first letter gives the suit and the last one or
        // two characters give the rank.
        masts = new Mast[52];
        for (int i = 0; i < 52; i++)
        {
            Mast m = new Mast();
            // h is hearts, q is diamonds, s is spades and c is clubs; a name matching none keeps
            // the Mast default suit.
            if (sprites[i].name.StartsWith("h", StringComparison.OrdinalIgnoreCase))
            {
                m.mastType = MastType.hearts;
            }
            if (sprites[i].name.StartsWith("q", StringComparison.OrdinalIgnoreCase))
            {
                m.mastType = MastType.diamonds;
            }
            if (sprites[i].name.StartsWith("s", StringComparison.OrdinalIgnoreCase))
            {
                m.mastType = MastType.spades;
            }
            if (sprites[i].name.StartsWith("c", StringComparison.OrdinalIgnoreCase))
            {
                m.mastType = MastType.clubs;
            }
            // Numeric suffixes 2 to 10 map to MastNum 0 to 8, so a sprite ending in 7 gets
            // (MastNum)5. The letter checks below overwrite the rank for t, j, q, k and a.
            for (int j = 0; j <= 8; j++)
            {
                if (sprites[i].name.EndsWith((j + 2) + "", StringComparison.OrdinalIgnoreCase))
                {
                    m.mastNum = (MastNum)j;
                }
            }
            if (sprites[i].name.EndsWith("t", StringComparison.OrdinalIgnoreCase))
            {
                m.mastNum = MastNum._10;
            }
            if (sprites[i].name.EndsWith("j", StringComparison.OrdinalIgnoreCase))
            {
                m.mastNum = MastNum.J;
            }
            if (sprites[i].name.EndsWith("q", StringComparison.OrdinalIgnoreCase))
            {
                m.mastNum = MastNum.Q;
            }
            if (sprites[i].name.EndsWith("k", StringComparison.OrdinalIgnoreCase))
            {
                m.mastNum = MastNum.K;
            }
            if (sprites[i].name.EndsWith("a", StringComparison.OrdinalIgnoreCase))
            {
                m.mastNum = MastNum.A;
            }
            m.sprite = sprites[i];
            masts[i] = m;
        }

        // Ads start once per process, with one game id for Android or the editor and another for
        // iOS.
        if (!Advertisement.isInitialized)
        {
            if (Application.platform == RuntimePlatform.Android || Application.isEditor)
            {
                Advertisement.Initialize("YOUR_ANDROID_GAME_ID", false);
            }

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Advertisement.Initialize("YOUR_IOS_GAME_ID", false);
            }
        }
        if (Application.isMobilePlatform)
        {
            Screen.fullScreen = true;
        }
        // The rate prompt opens once after 50 and again after 100 played hands, each remembered by
        // its own pref key. It clears nextMoney and notShownMoneys so this load shows the lobby
        // instead of dealing.
        if (AchivmentsController.playedHands >= 50 && !PlayerPrefs.HasKey("show50"))
        {
            nextMoney = -1;
            notShownMoneys = false;
            ToggleRate();
            PlayerPrefs.SetInt("show50", 1);
        }
        if (AchivmentsController.playedHands >= 100 && !PlayerPrefs.HasKey("show100"))
        {
            nextMoney = -1;
            notShownMoneys = false;
            ToggleRate();
            PlayerPrefs.SetInt("show100", 1);
        }
        // The music object may be named either way; the volume and mute settings below are applied
        // to whichever exists.
        string audioName = "Audio";
        if (GameObject.Find(audioName) == null)
        {
            audioName = "AudioControl";
        }

        if (PlayerPrefs.HasKey("volume"))
        {
            GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("volume");
            if (GameObject.Find(audioName) != null)
            {
                GameObject.Find(audioName).GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("volume");
            }
            volumeSlider.GetComponent<Slider>().value = PlayerPrefs.GetFloat("volume");
        }

        // nextLive starts at now, so with nothing stored or an unparsable stored value the refill
        // check below passes at once.
        nextLive = System.DateTime.UtcNow;
        if (PlayerPrefs.HasKey("lives"))
        {
            lives = PlayerPrefs.GetInt("lives");
        }

        try
        {
            if (PlayerPrefs.HasKey("nxtLive"))
            {
                nextLive = System.DateTime.FromFileTimeUtc(long.Parse(PlayerPrefs.GetString("nxtLive")));
            }
        }
        catch
        {
        }

        // Gives 5 lives back once the Minutes component of the time left until nextLive is zero or
        // below.
        if (lives == 0)
        {
            TimeSpan untilLive = nextLive - System.DateTime.UtcNow;
            if (untilLive.Minutes <= 0)
            {
                lives += 5;
            }
        }

        // Fills the language list with locale asset names and selects the saved language, or the
        // system language name when none is saved.
        Dropdown languageDropdown = languageDown.GetComponent<Dropdown>();
        languageDropdown.options.Clear();
        string mylang = Application.systemLanguage.ToString();
        if (PlayerPrefs.HasKey("lang"))
        {
            mylang = PlayerPrefs.GetString("lang");
        }

        foreach (TextAsset text in locales)
        {
            languageDropdown.options.Add(new Dropdown.OptionData(text.name));
            if (mylang == text.name)
            {
                languageDropdown.value = languageDropdown.options.Count - 1;
            }
        }
        languageDropdown.RefreshShownValue();
        // myLanguage is static and is only rebuilt when null, that is on the first load or after
        // ToggleSettings cleared it. With no matching locale the default constructor is used.
        if (myLanguage == null)
        {
            foreach (TextAsset text in locales)
            {
                if (mylang == text.name)
                {
                    myLanguage = new LanguageKontrol(text.text);
                    myLanguage.name = text.name;
                }
            }
            if (myLanguage == null)
            {
                myLanguage = new LanguageKontrol();
            }
        }

        // A stored 0 for sounds mutes both audio sources and shows the toggle as off.
        if (PlayerPrefs.HasKey("sounds") && PlayerPrefs.GetInt("sounds") == 0)
        {
            GetComponent<AudioSource>().enabled = false;
            if (GameObject.Find(audioName) != null)
            {
                GameObject.Find(audioName).GetComponent<AudioSource>().enabled = false;
            }
            settingsSounToggle.GetComponent<Toggle>().isOn = false;
            settingsSounToggle.transform.FindChild("Text").GetComponent<Text>().text = myLanguage.off;
        }

        // Set after language setup so other components reading Main.main find a working language.
        main = this;

        // The balance is stored as a string. If an int or float value is found under the same key
        // instead, that value is used and the key deleted, and OnDestroy later writes it back as a
        // string.
        if (PlayerPrefs.HasKey("money"))
        {
            totalMoney = parseLong(PlayerPrefs.GetString("money"));
            if (PlayerPrefs.GetInt("money") > 0)
            {
                totalMoney = PlayerPrefs.GetInt("money");
                PlayerPrefs.DeleteKey("money");
            }
            else
            {
                if (PlayerPrefs.GetFloat("money") > 0)
                {
                    totalMoney = (long)PlayerPrefs.GetFloat("money");
                    PlayerPrefs.DeleteKey("money");
                }
            }
        }
        // The last saved buy-in becomes the stake when no stake is queued, provided it is at least
        // 100 and affordable.
        if (nextMoney == -1 && PlayerPrefs.HasKey("buyin"))
        {
            long moneys = parseLong(PlayerPrefs.GetString("buyin"));
            if (moneys >= 100 && totalMoney >= moneys)
            {
                oltStavka = moneys;
            }
        }
        // LangSetter is initialised before its translate is used on the stake options below.
        GetComponent<LangSetter>().Init();

        // A queued positive stake is used only if the balance covers it, and the queue is reset
        // either way.
        if (nextMoney > 0)
        {
            if (nextMoney <= totalMoney)
            {
                oltStavka = nextMoney;
            }
            nextMoney = -1;
        }

        // allMoneys remembers the all-in request so the stake list below selects its all-in
        // option.
        bool allMoneys = (nextMoney == -2);
        if (nextMoney == -2)
        {
            oltStavka = totalMoney;
            nextMoney = -1;
        }

        // New parent for the dealt card objects, placed like kardsScale so both can be moved and
        // scaled together when the hand is complete.
        parents = new GameObject("Root").transform;
        parents.parent = kardsScale.parent;
        parents.position = kardsScale.position;

        parents.localScale = kardsScale.localScale;

        // Balance under 100 with lives left: the balance resets to the loseSum of the current rung
        // and a life is spent. Example: progressLevel 3 with loseSum 500 sets the balance to 500
        // and lives from 2 to 1. Spending the last life starts a 30-minute wait.
        if (totalMoney < 100 && lives > 0)
        {
            if (progressLevel >= mapSteps.Length)
            {
                progressLevel = mapSteps.Length - 1;
            }
            totalMoney = mapSteps[progressLevel].loseSum;
            zeroBalanse.SetActive(true);
            Text tex = zeroBalanse.transform.FindChild("Text").GetComponent<Text>();
            tex.text = myLanguage.balanseZeroAlert.Replace("$1000", "$" + totalMoney);
            lives--;
            if (lives <= 0)
            {
                nextLive = System.DateTime.UtcNow.AddMinutes(30);
            }
            print(lives + " lives");
            nextMoney = -1;
        }
        else if (totalMoney < 100)
        {
            noLives.SetActive(true);
            Text txt = noLives.transform.FindChild("Text").GetComponent<Text>();
            txt.text = myLanguage.tryAfter + " " + ((nextLive - System.DateTime.UtcNow).Minutes) + " " + myLanguage.minutes;
        }

        totalMoneyTex.text = moneyStr(totalMoney);
        moneyTex.text = moneyStr(startMoney + FlopBet + TurnBet + RiverBet);
        dropDownUI.SetActive(true);
        showUI.SetActive(false);
        remUI.SetActive(false);
        remUI1.SetActive(false);
        handUI1.SetActive(false);
        // Translates each stake option and selects the one matching the wanted stake. se ends at
        // the match index, or at the option count when nothing matched in the numeric case.
        Dropdown dropdown = dropDownUI.transform.FindChild("Dropdown").GetComponent<Dropdown>();
        int se = 0;
        foreach (Dropdown.OptionData p in dropdown.options)
        {
            p.text = GetComponent<LangSetter>().translate(p.text);
            if (allMoneys)
            {
                if (p.text == myLanguage.allIn)
                {
                    dropdown.value = se;
                }
                se++;
            }
            else
            {
                // Spaces are removed before parsing so grouped labels still read as numbers. A
                // match must also be affordable before it is taken as the stake.
                int stake = 0;
                if (int.TryParse(p.text.Replace(" ", string.Empty), out stake))
                {
                    if (stake == oltStavka && stake <= totalMoney)
                    {
                        dropdown.value = se;
                        money = oltStavka;
                        break;
                    }
                }
                se++;
            }
        }
        dropdown.RefreshShownValue();
        // An all-in stake equals the balance. When no option matched and no hand is due to
        // auto-start, the stake falls back to 100.
        if (oltStavka == totalMoney)
        {
            money = oltStavka;
        }
        else if (se == dropdown.options.Count)
        {
            if (!notShownMoneys)
            {
                money = 100;
                oltStavka = 100;
            }
        }
        // Returning from a hand: deals straight away with the kept stake, or through the battle
        // start when in battle mode. An unaffordable stake shows the no-money popup instead.
        if (notShownMoneys)
        {
            if (oltStavka <= totalMoney)
            {
                money = oltStavka;
                if (!isBattle)
                {
                    StartGame();
                }
                else
                {
                    GetComponent<BattleGame>().StartBattle();
                }
            }
            else
            {
                noMoney.SetActive(true);
            }
        }
        else
        {
            // Lobby path: battle mode is left and the balance is capped at 10^15.
            isBattle = false;
            if (totalMoney > 1000000000000000)
            {
                totalMoney = 1000000000000000;
            }
        }
        // Any later load in this process auto-starts unless something clears the flag first.
        notShownMoneys = true;
    }

    /// <summary>
    /// Returns 0 for text that does not parse, so a missing or damaged pref reads as an empty
    /// balance.
    /// </summary>
    private long parseLong(string str)
    {
        long d = 0;
        long.TryParse(str, out d);
        return d;
    }

    private void CloseNoLives()
    {
        noLives.SetActive(false);
    }

    private void CloseCloseToZero()
    {
        zeroBalanse.SetActive(false);
    }

    /// <summary>
    /// Needs a positive stake and balance. Battle mode is handed to BattleGame before any dealing
    /// here.
    /// </summary>
    private void StartGame()
    {
        if (money <= 0 || totalMoney <= 0)
        {
            return;
        }
        noLives.SetActive(false);
        if (isBattle)
        {
            GetComponent<BattleGame>().StartBattle();
            return;
        }
        winsParent = new GameObject("WinEffets").transform;
        zeroBalanse.SetActive(false);
        noMoney.SetActive(false);
        moneyTex.text = moneyStr(startMoney + FlopBet + TurnBet + RiverBet);
        // The buy-in leaves the balance now and is recorded as startMoney and FirstBet.
        totalMoney -= money;
        startMoney = money;
        dropDownUI.SetActive(false);
        showUI.SetActive(false);
        remUI.SetActive(true);
        remUI1.SetActive(true);
        handUI1.SetActive(false);
        // Draws nine distinct cards by taking a random index from a copy of the deck and removing
        // that card each time.
        Set = new Mast[9];
        List<Mast> ms = new List<Mast>(masts);
        System.Random ra = new System.Random();
        ms.Reverse();
        for (int i = 0; i < 9; i++)
        {
            int poss = 0;
            poss = ra.Next(0, ms.Count);
            Set[i] = ms[poss];
            ms.Remove(ms[poss]);
        }
        ms.Clear();
        for (int i = 0; i < 9; i++)
        {
            // Each dealt card starts face down at the origin and glides to its table slot.
            GameObject go = new GameObject("Pos" + (i + 1));
            go.transform.position = Vector3.zero;
            go.AddComponent<SmoothTranslate>().toPos = toPoses[i].position;
            // Speed grows with the index, from 1.2 for the first card to about 2.09 for the ninth.
            go.GetComponent<SmoothTranslate>().speet = 1.2f + (float)i / 9;
            go.AddComponent<SpriteRenderer>().sprite = bak;
            go.transform.SetParent(parents, true);
            alls[i] = go.GetComponent<SpriteRenderer>();
            allm[i] = Set[i];
        }
        // After half a second Update sets gameStart, which also paces the deal sounds.
        timer = 0.5f;
        totalMoneyTex.text = moneyStr(totalMoney);
        FirstBet = startMoney;
        AttElement(myLanguage.buyIn + ": " + FirstBet);
    }
    /// <summary>
    /// Deal delay counted down in Update.
    /// </summary>
    private float timer = 0;
    /// <summary>
    /// Delay before the result popup after the river.
    /// </summary>
    private float winTimer;
    private float losTimer;
    /// <summary>
    /// wit and heit are not read by any code shown here.
    /// </summary>
    private int wit;
    private int heit;
    /// <summary>
    /// Map rung reached by the current balance, raised in UpdMap and never below progressLevel.
    /// </summary>
    private int level;
    /// <summary>
    /// Which reward a finishing ad gives: false for money, true for a spin.
    /// </summary>
    private bool spinse;
    private float boffs;
    /// <summary>
    /// Roulette state: rolRotate is the total turn in degrees, rolCurr the part done, rolStart the
    /// arrow angle at start and rolTimeCurr the seconds left.
    /// </summary>
    private bool rouleteSpin;
    private float rolRotate;
    private float rolCurr;
    private float rolStart;
    private float rolTimeCurr;
    /// <summary>
    /// Parent of the highlight effects spawned by Shows.
    /// </summary>
    private Transform winsParent;
    /// <summary>
    /// Last combination announced, so the label only replays its animation when the best
    /// combination changes.
    /// </summary>
    private Combination oltCombination;

    /// <summary>
    /// Drives timers each frame: button-sound cooldown, life refill, deal sounds, the first reveal
    /// after the picks, the result popup and the roulette spin.
    /// </summary>
    void Update()
    {
        if (buttonPressAu > 0)
        {
            buttonPressAu -= Time.deltaTime;
        }
        // Same refill as in OnEnable, so lives come back while the scene stays open.
        if (lives == 0)
        {
            TimeSpan untilLive = nextLive - System.DateTime.UtcNow;
            if (untilLive.Minutes <= 0)
            {
                lives += 5;
            }
        }
        // Plays the deal sound five times, 0.1 s apart. plays is never reset, so this happens once
        // per scene load.
        if (gameStart || timer > 0)
        {
            if (plays < 5)
            {
                if (playsTim <= 0)
                {
                    GetComponent<AudioSource>().PlayOneShot(giveon);
                    plays++;
                    playsTim = 0.1f;
                }
                else
                {
                    playsTim -= Time.deltaTime;
                }
            }
        }
        // After the fourth pick, waits until the kept and set-aside cards stop moving. It then
        // shows the board face down (shows is still -1), and s moves to 5 so this runs once.
        if (s == 4)
        {
            if (isAnimStartEnt())
            {
                Shows(shows);
                s++;
            }
        }
        // When the deal delay ends the hand becomes active.
        if (timer > 0)
        {
            timer -= Time.deltaTime;
            if (timer < 0)
            {
                if (!gameStart)
                {
                    gameStart = true;
                }
            }
        }
        // After the river delay, shows the result and picks the win or lose sound from total wins
        // minus total bets. The balance label adds money because the hand's return is only added
        // to totalMoney in OnDestroy.
        if (winTimer > 0)
        {
            winTimer -= Time.deltaTime;
            if (winTimer < 0)
            {
                youWon.SetActive(true);
                if (FirstWin + FlopWin + TurnWin + RiverWin - (FirstBet + FlopBet + TurnBet + RiverBet) >= 0)
                {
                    GetComponent<AudioSource>().PlayOneShot(winAu);
                }
                else
                {
                    GetComponent<AudioSource>().PlayOneShot(loseAu);
                }
                totalMoneyTex.text = moneyStr(totalMoney + money);
            }
        }
        // While spinning, eases the arrow forward. Once within 0.2 degrees of the target, it reads
        // the label the arrow points at and applies the prize.
        if (rouleteSpin)
        {
            if (rolRotate - rolCurr < 0.2f)
            {
                rouleteSpin = false;
                // The arrow's up direction is cast into 2D physics; the label hit needs a collider
                // and a Text component.
                RaycastHit2D hit = Physics2D.Raycast(rouletArrowUI.transform.position, rouletArrowUI.transform.up);
                if (hit.collider != null)
                {
                    string t = hit.collider.GetComponent<Text>().text;
                    print(t);
                    int v = 0;
                    // Label forms: a plain integer is added, x followed by a digit multiplies the
                    // balance by that digit, and a number followed by k adds that many thousands.
                    // Examples: x2 doubles, 5k adds 5000, and anything else leaves v at 0 and
                    // plays the lose sound.
                    if (!int.TryParse(t, out v))
                    {
                        if (t.ToLower().StartsWith("x"))
                        {
                            v = int.Parse(t[1].ToString());
                            totalMoney = totalMoney * v;
                        }
                        else
                        {
                            if (t.ToLower().EndsWith("k"))
                            {
                                v = int.Parse(t.Substring(0, t.Length - 1)) * 1000;
                                totalMoney += v;
                            }
                        }
                    }
                    else
                    {
                        totalMoney += v;
                    }
                    if (v != 0)
                    {
                        GetComponent<AudioSource>().PlayOneShot(winAu);
                    }
                    else
                    {
                        GetComponent<AudioSource>().PlayOneShot(loseAu);
                    }

                    // With all-in selected, the stake follows the new balance.
                    Dropdown vDown = dropDownUI.transform.FindChild("Dropdown").GetComponent<Dropdown>();
                    if (vDown.options[vDown.value].text == myLanguage.allIn)
                    {
                        money = totalMoney;
                        oltStavka = money;
                    }
                }
                totalMoneyTex.text = moneyStr(totalMoney);
                spins--;
                spinsTex.text = spins + " " + myLanguage.spins;
            }
            else
            {
                // rolTimeCurr counts down from rolTime, so the turn done is rolRotate × (1 −
                // (t/rolTime)²). Example: with 3 of 6 seconds left, 0.75 of the turn is done.
                rolTimeCurr -= Time.deltaTime;
                rolCurr = rolRotate * (1 - InOutQuadBlend(rolTimeCurr / rolTime));
                rouletArrowUI.transform.localEulerAngles = Vector3.forward * (rolStart + rolCurr);
            }
        }
    }

    /// <summary>
    /// Squares the input. Applied to a ratio that falls from 1 to 0, it makes the arrow start fast
    /// and slow down toward the end.
    /// </summary>
    private float InOutQuadBlend(float t)
    {
        return t * t;
    }

    /// <summary>
    /// Opens the lobby stake list before the flop and the result stake list afterwards.
    /// </summary>
    void OpenKash()
    {
        Dropdown dropdown = null;
        if (shows < 3)
        {
            dropdown = dropDownUI.transform.FindChild("Dropdown").GetComponent<Dropdown>();
        }
        else
        {
            dropdown = resultDownUI.GetComponent<Dropdown>();
        }
        dropdown.Show();
    }

    /// <summary>
    /// dropDownUI is set from the shop state before toggling. Closing the shop shows the stake
    /// picker again, but only when no hand or battle is running and no deal is pending.
    /// </summary>
    private void ToggleShop()
    {
        totalMoneyTex.text = moneyStr(totalMoney);
        purchasingError.SetActive(false);
        dropDownUI.SetActive(shopUI.activeSelf && !(BattleGame.gameStart || gameStart || timer > 0));
        shopUI.SetActive(!shopUI.activeSelf);
        zeroBalanse.SetActive(false);
    }

    private void ToggleMap()
    {
        mapUI.SetActive(!mapUI.activeSelf);
        if (mapUI.activeSelf)
        {
            UpdMap();
        }
    }

    /// <summary>
    /// Places the progress slider between the last passed rung and the next one, in proportion to
    /// the balance, and scrolls the map so the slider stays in view.
    /// </summary>
    private void UpdMap()
    {
        Transform palyOn = null;
        Transform lastPlay = null;
        Transform slider = null;
        // Climbs while the next rung's sum is below the balance. Example: sums 0, 2000, 5000 and a
        // balance of 3000 stop at level 1.
        while (level + 1 < mapSteps.Length && mapSteps[level + 1].sum < totalMoney)
        {
            level++;
        }
        // progressLevel only grows, so losing money never moves the map back.
        if (level >= progressLevel)
        {
            progressLevel = level;
        }
        else
        {
            level = progressLevel;
        }
        float upOffset = 0;
        float done = 0;
        foreach (Transform tr in mapLayoutUI.transform)
        {
            if (tr.name.StartsWith("Line "))
            {
                // upOffset becomes half the vertical gap between the first two lines, so markers
                // sit midway between lines.
                if (done == 0)
                {
                    done = 1;
                    upOffset = tr.position.y;
                }
                else if (done == 1)
                {
                    done = 2;
                    upOffset = Mathf.Abs(tr.position.y - upOffset) / 2f;
                }
                string numStr = string.Empty;
                // Reads digits backwards from the second-last character, so Line (7) gives 7.
                for (int i = tr.name.Length - 2; char.IsDigit(tr.name[i]); i--)
                {
                    numStr = tr.name[i] + numStr;
                }
                int num = 0;
                int.TryParse(numStr, out num);
                if (num == 10 - level + 1)
                {
                    lastPlay = tr;
                }
                if (num == 10 - level)
                {
                    palyOn = tr;
                }
                if (level >= mapSteps.Length - 1)
                {
                    if (num == 1)
                    {
                        lastPlay = tr;
                    }
                }
                if (level == 0)
                {
                    if (num == 10)
                    {
                        lastPlay = tr;
                    }
                }
                // Lines numbered above 11 − level get a grey label and amount; the rest stay
                // white.
                if ((10 - level + 1) < num)
                {
                    Transform set = mapLayoutUI.transform.FindChild("Set (" + num + ")");
                    set.FindChild("Text").GetComponent<Text>().color = new Color32(200, 200, 200, 255);
                    set.FindChild("Money").GetComponent<Text>().color = new Color32(200, 200, 200, 255);
                }
                else
                {
                    Transform set = mapLayoutUI.transform.FindChild("Set (" + num + ")");
                    set.FindChild("Text").GetComponent<Text>().color = Color.white;
                    set.FindChild("Money").GetComponent<Text>().color = Color.white;
                }
            }
            if (tr.name == "Slider")
            {
                slider = tr;
            }
        }
        Vector3 sliders = slider.position;
        Vector3 setUpPos = Vector3.zero;
        Vector3 setDownPos = Vector3.zero;
        if (lastPlay != null)
        {
            setUpPos = lastPlay.position + Vector3.up * upOffset;
        }
        if (palyOn != null)
        {
            setDownPos = palyOn.position + Vector3.up * upOffset;
        }
        // At the top rung, or with no current line, the slider sits on the previous marker.
        if (level >= mapSteps.Length || palyOn == null || lastPlay == palyOn)
        {
            sliders.y = setUpPos.y;

        }
        else
        {
            // Otherwise it moves toward the current marker in proportion to the balance over the
            // next rung's sum. Example: a balance of 2500 against 5000 puts it halfway.
            sliders.y = setUpPos.y + (setDownPos - setUpPos).y * (1f * totalMoney / mapSteps[level + 1].sum);
        }
        slider.position = sliders;
        // If the slider ends up above the map's parent, the layout shifts down by the difference.
        if (sliders.y > mapLayoutUI.transform.parent.transform.position.y)
        {
            mapLayoutUI.transform.position += new Vector3(0, mapLayoutUI.transform.parent.transform.position.y - sliders.y);
        }
    }

    /// <summary>
    /// Plays a rewarded ad for 1000 coins, but only when an ad is ready.
    /// </summary>
    private void ShowUnityAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            spinse = false;
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    /// <summary>
    /// Plays a rewarded ad for one roulette spin, but only when an ad is ready.
    /// </summary>
    private void ShowUnityAdRoulete()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            spinse = true;
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }
    /// <summary>
    /// Only a finished ad grants the reward chosen by spinse; skipped and failed ads are just
    /// logged. spinse is reset afterwards so the next ad defaults to the money reward.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                googleAnalytics.LogEvent("Advertisement", "Viewed", !spinse ? "For get money" : "For get spins", 1);
                if (!spinse)
                {
                    totalMoney += 1000;
                }
                else
                {
                    spins++;
                }
                spinsTex.text = spins + " " + myLanguage.spins;
                noLives.SetActive(false);
                GetComponent<AudioSource>().PlayOneShot(winAu);
                totalMoneyTex.text = moneyStr(totalMoney);
                AchivmentsController.main.Updates(null);
                // With all-in selected, the stake follows the new balance.
                Dropdown vDown = dropDownUI.transform.FindChild("Dropdown").GetComponent<Dropdown>();
                if (vDown.options[vDown.value].text == myLanguage.allIn)
                {
                    money = totalMoney;
                    oltStavka = money;
                }
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                googleAnalytics.LogEvent("Advertisement", "Skiped", !spinse ? "For get money" : "For get spins", 1);
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                googleAnalytics.LogEvent("Advertisement", "Failed", !spinse ? "For get money" : "For get spins", 1);
                break;
        }
        spinse = false;
    }

    /// <summary>
    /// Hides the results popup and moves the buy-in and logs controls back to their resting
    /// anchors.
    /// </summary>
    private void KloseResults()
    {
        resultsPopup.SetActive(false);
        resultsBuyin.GetComponent<RectTransform>().anchoredPosition = new Vector2(180, 47.95f);
        resultsBuyin.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0f);
        resultsBuyin.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0f);
        logsButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-133, 122);
        buttonsUI.SetActive(false);
    }

    private void ToggleLogs()
    {
        logsUI.SetActive(!logsUI.activeSelf);
    }

    /// <summary>
    /// Reads the stake from the lobby list, where all-in means the whole balance. When the choice
    /// is unaffordable, TryParse writes the first numeric option straight into money, selects that
    /// option and shows the no-money popup. The resulting amount becomes the remembered stake.
    /// </summary>
    public void SetMoney()
    {
        Dropdown drop = dropDownUI.transform.FindChild("Dropdown").GetComponent<Dropdown>();
        if (drop.options[drop.value].text.ToLower() == myLanguage.allIn.ToLower())
        {
            money = totalMoney;
        }
        else
        {
            money = int.Parse(drop.options[drop.value].text.Replace(" ", string.Empty));
        }
        if (money > totalMoney)
        {
            drop.value = 0;
            for (int i = 0; i < drop.options.Count; i++)
            {
                if (long.TryParse(drop.options[i].text.Replace(" ", string.Empty), out money))
                {
                    drop.value = i;
                    break;
                }
            }
            noMoney.SetActive(true);
            drop.RefreshShownValue();
        }
        else
        {
            noMoney.SetActive(false);
        }
        moneyTex.text = moneyStr(startMoney + FlopBet + TurnBet + RiverBet);
        oltStavka = money;
    }

    /// <summary>
    /// Queues the stake for the next hand, -2 for all-in; OnEnable reads nextMoney after NextGame
    /// reloads the scene.
    /// </summary>
    public void SetMoneyOnEnt()
    {
        Dropdown drop = resultDownUI.GetComponent<Dropdown>();
        if (drop.options[drop.value].text.ToLower() == myLanguage.allIn.ToLower())
        {
            nextMoney = -2;
        }
        else
        {
            nextMoney = int.Parse(drop.options[drop.value].text.Replace(" ", string.Empty));
        }
        oltStavka = nextMoney;
    }

    /// <summary>
    /// Closing settings with a new language pending clears the static language and reloads the
    /// scene so OnEnable rebuilds it. notShownMoneys is cleared so the reload lands in the lobby.
    /// </summary>
    private void ToggleSettings()
    {
        if (newLang != string.Empty && settingsUI.activeSelf)
        {
            myLanguage = null;
            notShownMoneys = false;
            newLang = string.Empty;
            Reloat();
        }
        settingsUI.SetActive(!settingsUI.activeSelf);
    }

    private void ToggleAchievements()
    {
        achievementsUI.SetActive(!achievementsUI.activeSelf);
    }


    /// <summary>
    /// Cooldown that stops the click sound repeating within 0.8 s; Update counts it down.
    /// </summary>
    private float buttonPressAu = 0;
    public void ButtonPress()
    {
        // Also silent during the first 0.2 s of play time.
        if (buttonPressAu > 0 || Time.time < 0.2f)
        {
            return;
        }
        buttonPressAu = 0.8f;
        GetComponent<AudioSource>().PlayOneShot(buttonPress);
    }

    /// <summary>
    /// Applies the toggle to this source and to an object named Audio, and stores 1 or 0 under
    /// sounds for OnEnable.
    /// </summary>
    private void ToggleSound()
    {
        GetComponent<AudioSource>().enabled = settingsSounToggle.GetComponent<Toggle>().isOn;
        if (GameObject.Find("Audio") != null)
        {
            GameObject.Find("Audio").GetComponent<AudioSource>().enabled = settingsSounToggle.GetComponent<Toggle>().isOn;
        }
        PlayerPrefs.SetInt("sounds", GetComponent<AudioSource>().enabled == false ? 0 : 1);
        settingsSounToggle.transform.FindChild("Text").GetComponent<Text>().text = GetComponent<AudioSource>().enabled == false ? myLanguage.off : myLanguage.on;
    }

    private void ToggleFreebie()
    {
        freebieUI.SetActive(!freebieUI.activeSelf);
    }

    /// <summary>
    /// The wheel cannot be closed while it is spinning.
    /// </summary>
    private void ToggleRoulete()
    {
        if (rouleteSpin && rouletUI.activeSelf)
        {
            return;
        }
        spinsTex.text = spins + " " + myLanguage.spins;
        rouletUI.SetActive(!rouletUI.activeSelf);
    }

    private void ToggleRate()
    {
        rateUI.SetActive(!rateUI.activeSelf);
    }

    /// <summary>
    /// Needs a free spin and no spin in progress. The spin itself is counted down in Update once
    /// the arrow stops.
    /// </summary>
    private void SpinPress()
    {
        if (rouleteSpin || spins <= 0)
        {
            return;
        }
        GetComponent<AudioSource>().PlayOneShot(wheel);
        if (wheelLights.GetComponent<Animation>().isPlaying)
        {
            wheelLights.GetComponent<Animation>().Stop();
        }
        wheelLights.GetComponent<Animation>().Play();
        rouleteSpin = true;
        // Random.Range with ints excludes the top, so the turn is 60 to 94 steps of 30 degrees:
        // 1800 to 2820 degrees.
        rolRotate = UnityEngine.Random.Range(60, 95) * 30;
        rolCurr = 0;
        rolStart = rouletArrowUI.transform.eulerAngles.z;
        rolTimeCurr = rolTime;
    }

    /// <summary>
    /// Opens the app's store page on Android or iOS; other platforms do nothing.
    /// </summary>
    private void GoRate()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL("market://details?id=com.example.cardgame");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL("itms-apps://itunes.apple.com/app/idcom.example.cardgame");
        }
    }

    /// <summary>
    /// Applies the slider to both sources and stores the volume for OnEnable.
    /// </summary>
    private void VolumeSlide()
    {
        GetComponent<AudioSource>().volume = volumeSlider.GetComponent<Slider>().value;
        if (GameObject.Find("Audio") != null)
        {
            GameObject.Find("Audio").GetComponent<AudioSource>().volume = volumeSlider.GetComponent<Slider>().value;
        }
        PlayerPrefs.SetFloat("volume", GetComponent<AudioSource>().volume);
    }

    /// <summary>
    /// Saves the chosen locale and marks it pending, unless it is already the active language. It
    /// is ignored while settings are closed, such as when OnEnable fills the list.
    /// </summary>
    private void SetLanguage()
    {
        if (!settingsUI.activeSelf)
        {
            return;
        }
        string selected = languageDown.GetComponent<Dropdown>().options[languageDown.GetComponent<Dropdown>().value].text;
        foreach (TextAsset text in locales)
        {
            if (selected == text.name)
            {
                PlayerPrefs.SetString("lang", text.name);
                print("lang " + text.name);
                newLang = text.name;
                if (myLanguage != null)
                {
                    if (newLang == myLanguage.name)
                    {
                        newLang = string.Empty;
                    }
                }
                break;
            }
        }
    }
    /// <summary>
    /// Shop item currently selected, so selecting another one can switch the old one off.
    /// </summary>
    private GameObject olt;

    /// <summary>
    /// Makes the shop toggles behave as one choice: the newly checked item turns green and the
    /// previous one goes back to purple and unchecked. Unchecking the selected item clears olt.
    /// </summary>
    private void ToggleShopItem()
    {
        foreach (Transform buy in shopUI.transform)
        {
            if (buy.name.StartsWith("Buy", StringComparison.OrdinalIgnoreCase))
            {
                Toggle toggle = buy.FindChild("Toggle").GetComponent<Toggle>();
                if (toggle.isOn)
                {
                    if (olt != null)
                    {
                        olt.transform.FindChild("Toggle").GetComponent<Toggle>().isOn = false;
                        olt.transform.FindChild("Bak").GetComponent<Image>().color = new Color32(102, 0, 127, 255);
                    }
                    olt = buy.gameObject;
                    buy.FindChild("Bak").GetComponent<Image>().color = new Color32(0, 120, 7, 255);
                }
                else
                {
                    if (olt == buy.gameObject)
                    {
                        olt = null;
                    }
                    buy.FindChild("Bak").GetComponent<Image>().color = new Color32(102, 0, 127, 255);
                }
            }
        }
    }
    /// <summary>
    /// Buys the first checked shop item, matching the item object's name to a purchase call.
    /// </summary>
    private void MakeBuy()
    {
        foreach (Transform buy in shopUI.transform)
        {
            if (buy.name.StartsWith("Buy", StringComparison.OrdinalIgnoreCase))
            {
                Toggle toggle = buy.FindChild("Toggle").GetComponent<Toggle>();
                if (toggle.isOn)
                {
                    if (buy.name == "Buy10")
                    {
                        purhase.Buy10();
                    }
                    if (buy.name == "Buy60")
                    {
                        purhase.Buy60();
                    }
                    if (buy.name == "Buy130")
                    {
                        purhase.Buy130();
                    }
                    if (buy.name == "Buy300")
                    {
                        purhase.Buy300();
                    }
                    if (buy.name == "Buy1200")
                    {
                        purhase.Buy1200();
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// True once the kept and set-aside cards have no SmoothTranslate, which is taken to mean they
    /// have stopped moving.
    /// </summary>
    private bool isAnimStartEnt()
    {
        for (int i = 0; i < mys.Length; i++)
        {
            if (mys[i].GetComponent<SmoothTranslate>() != null)
            {
                return false;
            }
        }
        for (int i = 0; i < rems.Length; i++)
        {
            if (rems[i] != null)
            {
                if (rems[i].GetComponent<SmoothTranslate>() != null)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// True once no dealt card has a SmoothTranslate, so picks are refused while the deal is still
    /// moving.
    /// </summary>
    private bool isPreAnimStartEnt()
    {
        for (int i = 0; i < alls.Length; i++)
        {
            if (alls[i].GetComponent<SmoothTranslate>() != null)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Handles a tap on a dealt card. s counts picks: picks 0 and 1 go to rems at their normal
    /// size, and picks 2 and 3 go to mys, grown to 2.4 and turned to the slot's rotation. A moving
    /// copy replaces the tapped card, which is hidden.
    /// </summary>
    private void SelOnStart(GameObject g)
    {
        if (s > 3 || !isPreAnimStartEnt())
        {
            return;
        }
        GetComponent<AudioSource>().PlayOneShot(openkart);
        // From the second pick on, the set-aside hints give way to the hand hints, which are
        // hidden again from the fourth.
        if (s >= 1)
        {
            remUI1.SetActive(false);
            remUI.SetActive(false);
            handUI1.SetActive(true);
            handUI.SetActive(true);
        }
        if (s >= 3)
        {
            remUI.SetActive(false);
            remUI.SetActive(false);
            handUI1.SetActive(false);
            handUI.SetActive(false);
        }
        GameObject go = new GameObject(g.name + "_");
        go.transform.position = g.transform.position;
        go.transform.localScale = g.transform.localScale;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<SmoothTranslate>().toPos = sePoses[s].position;
        go.GetComponent<SmoothTranslate>().startSize = go.transform.localScale;
        go.GetComponent<SmoothTranslate>().speet = 3;
        if (s > 1)
        {
            go.GetComponent<SmoothTranslate>().toSize = new Vector3(2.4f, 2.4f, 1.0f);
            go.GetComponent<SmoothTranslate>().toRot = sePoses[s].rotation;
        }
        else
        {
            go.GetComponent<SmoothTranslate>().toSize = go.transform.localScale;
        }
        go.GetComponent<SpriteRenderer>().sprite = g.GetComponent<SpriteRenderer>().sprite;
        g.SetActive(false);
        // The tapped card is found among alls by position, its index goes into onRemove, and its
        // card data is copied into remm or mym.
        for (int i = 0; i < Set.Length; i++)
        {
            if (alls[i].transform.position == g.transform.position)
            {
                onRemove.Add(i);
                alls[i].gameObject.SetActive(false);
                if (s > 1)
                {
                    mys[s - 2] = go.GetComponent<SpriteRenderer>();
                    mym[s - 2] = allm[i];
                }
                else
                {
                    rems[s] = go.GetComponent<SpriteRenderer>();
                    remm[s] = allm[i];
                }
            }
        }
        s++;
        // After the fourth pick, the table and the card root both slide 5.8 units left and scale
        // to 1.52, moving together.
        if (s == 4)
        {
            kardsScale.gameObject.AddComponent<SmoothTranslate>().toPos = new Vector3(kardsScale.transform.parent.position.x - 5.8f, kardsScale.position.y, 0);
            kardsScale.gameObject.GetComponent<SmoothTranslate>().toSize = Vector3.one * 1.52f;
            kardsScale.gameObject.GetComponent<SmoothTranslate>().startSize = Vector3.one;
            kardsScale.gameObject.GetComponent<SmoothTranslate>().speet = 5;
            parents.gameObject.AddComponent<SmoothTranslate>().toPos = new Vector3(kardsScale.transform.parent.position.x - 5.8f, kardsScale.position.y, 0);
            parents.gameObject.GetComponent<SmoothTranslate>().toSize = Vector3.one * 1.52f;
            parents.gameObject.GetComponent<SmoothTranslate>().speet = 5;
            parents.gameObject.GetComponent<SmoothTranslate>().startSize = Vector3.one;
        }
    }

    /// <summary>
    /// Runs on scene unload. If a hand was in progress, its stake or winnings held in money go back
    /// to the balance and the buy-in is saved as the next stake; otherwise the last chosen stake is
    /// saved. All statics that must persist are then written, and the hand flags are reset for the
    /// next load.
    /// </summary>
    private void OnDestroy()
    {
        if (gameStart || BattleGame.gameStart)
        {
            totalMoney += money;
            PlayerPrefs.SetString("buyin", startMoney.ToString());
        }
        else
        {
            if (oltStavka > 0)
            {
                PlayerPrefs.SetString("buyin", oltStavka.ToString());
            }
        }
        // A balance below 100 sends the next load to the lobby instead of auto-starting.
        if (totalMoney < 100)
        {
            notShownMoneys = false;
        }
        PlayerPrefs.SetString("money", totalMoney.ToString());
        PlayerPrefs.SetInt("lives", lives);
        PlayerPrefs.SetString("nxtLive", nextLive.ToFileTimeUtc().ToString());
        PlayerPrefs.SetInt("spins", spins);
        PlayerPrefs.SetInt("progress", progressLevel);
        money = 0;
        gameStart = false;
        BattleGame.gameStart = false;
    }

    private void Reloat()
    {
        loadingUI.SetActive(true);
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Refuses to reload when the queued stake is more than the balance plus this hand's return,
    /// unless that total is below 100, in which case OnEnable's zero-balance refill takes over.
    /// </summary>
    private void NextGame()
    {
        if (nextMoney > totalMoney + money && totalMoney >= 100)
        {
            noMoney.SetActive(true);
            return;
        }
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Returns to the lobby: auto-start and battle mode are cleared before the reload.
    /// </summary>
    private void LobbyGo()
    {
        isBattle = false;
        notShownMoneys = false;
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Jumps from any pre-flop state straight to 3 cards, then adds one card per call until 5.
    /// </summary>
    private void NextStreet()
    {
        if (shows >= 5)
        {
            return;
        }
        if (shows < 3)
        {
            shows = 3;
        }
        else
        {
            shows++;
        }
        GetComponent<AudioSource>().PlayOneShot(openkart);
        Shows(shows);
    }

    /// <summary>
    /// Lays out the five board cards, reveals the first toShow of them and evaluates the visible
    /// cards. Before the flop only the hand is rated; from the flop on, side bets are settled, and
    /// the river adds the buy-in result and the summary. Called with -1 after the picks, then with
    /// 3, 4 and 5.
    /// </summary>
    private void Shows(int toShow)
    {
        // With a balance under 100, no further side bet can be opened.
        if (totalMoney < 100)
        {
            buttonsUI.transform.FindChild("Bet").GetComponent<Button>().interactable = false;
        }
        showUI.SetActive(true);
        // This local s counts board slots and hides the pick counter field.
        int s = 0;
        for (int i = 0; i < alls.Length; i++)
        {
            if (isInTable(i))
            {
                // Extra unpicked cards beyond five are destroyed.
                if (sets.Length <= s || s > 5)
                {
                    Destroy(alls[i]);
                }
                else
                {
                    sets[s] = alls[i];
                    // Board card k is face up when toShow > k. Example: toShow 3 reveals slots 0,
                    // 1 and 2; toShow -1 reveals none.
                    if (toShow > s)
                    {
                        sets[s].sprite = allm[i].sprite;
                    }
                    else
                    {
                        sets[s].sprite = bak;
                    }
                    sets[s].gameObject.SetActive(true);
                    setm[s] = allm[i];
                    s++;
                }
            }
        }
        enPoses.Clear();
        // Up to the flop the board cards are re-sent to table slots, taken in order by
        // getFreePlase after enPoses was cleared.
        if (toShow <= 3)
        {
            for (int i = 0; i < sets.Length; i++)
            {
                sets[i].gameObject.AddComponent<SmoothTranslate>().toPos = getFreePlase();
                sets[i].GetComponent<SmoothTranslate>().speet = 8;
                sets[i].GetComponent<SmoothTranslate>().startSize = sets[i].transform.localScale;
                sets[i].GetComponent<SmoothTranslate>().toSize = new Vector3(1, 1, 1);
            }
        }
        // All-streets bets can only be placed before the flop.
        if (toShow == 3)
        {
            betAllStreetsUI.SetActive(false);
        }
        for (int i = 0; i < mys.Length; i++)
        {
            mys[i].sprite = mym[i].sprite;
        }

        // Only at the river are the two set-aside cards turned face up.
        if (toShow == 5)
        {
            for (int i = 0; i < rems.Length; i++)
            {
                if (rems[i] != null)
                {
                    rems[i].sprite = remm[i].sprite;
                }
            }
        }

        totalMoneyTex.text = moneyStr(totalMoney);
        moneyTex.text = moneyStr(startMoney + FlopBet + TurnBet + RiverBet);
        foreach (GameObject go in wins)
        {
            Destroy(go);
        }
        wins.Clear();
        // Pre-flop: rates the two-card hand and announces its best (last) combination. The kombUIs
        // tile whose English name matches it turns orange with a check mark.
        if (toShow < 3)
        {
            Mast[] hand = new Mast[] { mym[0], mym[1] };
            combinations = Mast.combination(hand);
            if (combinations.Length > 0)
            {
                int last = combinations.Length - 1;
                AttElement(myLanguage.preflop + ": " + Mast.CombinationToString(combinations[last]));
                Combination c = combinations[last];
                kombLab.SetActive(false);
                kombLab.SetActive(true);
                kombLab.GetComponent<Text>().text = Mast.CombinationToString(c);
                kombLab.GetComponent<Animation>().Play();
                oltCombination = c;

                Color oranges = new Color(255 / 255.0f, 60 / 255.0f, 0 / 255.0f);
                Color grays = new Color(0 / 255.0f, 0 / 255.0f, 0 / 255.0f, 95 / 255.0f);
                foreach (GameObject g in kombUIs)
                {
                    Combination cm = Mast.parse(g.name, LanguageKontrol.english);
                    Image image = g.transform.FindChild("Ok").GetComponent<Image>();
                    Image sr = g.GetComponent<Image>();
                    if (cm == combinations[last])
                    {
                        sr.color = oranges;
                        if (cm == Combination.royalFlush)
                        {
                            g.transform.FindChild("Text").GetComponent<Text>().color = Color.white;
                            g.transform.FindChild("Prise").GetComponent<Text>().color = Color.white;
                        }
                        image.enabled = true;
                    }
                    else
                    {
                        sr.color = grays;
                        image.enabled = false;
                    }
                }
                // Highlights the hand cards that form the first combination in the list.
                Mast[] ca = Mast.getByCombination(combinations[0], hand);
                for (int j = 0; j < ca.Length; j++)
                {
                    for (int p = 0; p < mys.Length; p++)
                    {
                        if (ca[j] == mym[p])
                        {
                            GameObject prf = (GameObject)Instantiate(winEffetPrefab, mys[p].transform.position, mys[p].transform.rotation);
                            wins.Add(prf);
                            Vector3 hc = mys[p].transform.localScale;
                            prf.transform.localScale = new Vector3(hc.x, hc.y, hc.x);
                            prf.transform.SetParent(winsParent, true);
                            foreach (Transform t in prf.transform)
                            {
                                t.localScale = prf.transform.localScale;
                            }
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            // Visible cards are the first toShow board cards plus the hand, so the flop evaluates
            // five cards and the river seven.
            List<Mast> lst = new List<Mast>();
            for (int j = 0; j < toShow && j < 5; j++)
            {
                lst.Add(setm[j]);
            }
            lst.Add(mym[0]);
            lst.Add(mym[1]);
            combinations = Mast.combination(lst.ToArray());
            // Each open bet whose combination is now made is paid once: getWin plus the stake. The
            // payout is credited to the street that was just shown, or always to the flop total
            // for an all-streets bet, and also added to money.
            foreach (Bet b in bets)
            {
                foreach (Combination c in combinations)
                {
                    if (b.combination == c)
                    {
                        if (!b.isWin)
                        {
                            b.isWin = true;
                            if (b.allStreets)
                            {
                                FlopWin += b.getWin() + b.money;
                            }
                            else
                            {
                                if (toShow == 3)
                                {
                                    FlopWin += b.getWin() + b.money;
                                }
                                if (toShow == 4)
                                {
                                    TurnWin += b.getWin() + b.money;
                                }
                                if (toShow == 5)
                                {
                                    RiverWin += b.getWin() + b.money;
                                }
                            }
                            money += b.getWin() + b.money;
                            if (toShow == 4)
                            {
                                // Hits on the turn and the river are counted for achievements.
                                AchivmentsController.hittedOnTurns++;
                            }
                            else if (toShow == 5)
                            {
                                AchivmentsController.hittedOnRivers++;
                            }
                            print("i win");
                            break;
                        }
                    }
                }
            }
            bool isCombs = combinations.Length > 0;

            // Stays highHand when nothing was made, which the river settlement then treats as no
            // combination.
            Combination comb = Combination.highHand;

            string ft = myLanguage.flop;
            if (toShow == 4)
            {
                ft = myLanguage.turn;
            }
            else if (toShow == 5)
            {
                ft = myLanguage.river;
            }
            if (combinations.Length > 0)
            {
                int last = combinations.Length - 1;
                AttElement(ft + ": " + Mast.CombinationToString(combinations[last]));
                comb = combinations[last];
                if (comb != oltCombination)
                {
                    kombLab.SetActive(false);
                    kombLab.SetActive(true);
                    kombLab.GetComponent<Text>().text = Mast.CombinationToString(comb);
                    kombLab.GetComponent<Animation>().Play();
                    oltCombination = comb;
                }

                Color oranges = new Color(255 / 255.0f, 60 / 255.0f, 0 / 255.0f);
                Color grays = new Color(0 / 255.0f, 0 / 255.0f, 0 / 255.0f, 95 / 255.0f);
                foreach (GameObject g in kombUIs)
                {
                    Combination cm = Mast.parse(g.name, LanguageKontrol.english);
                    Image image = g.transform.FindChild("Ok").GetComponent<Image>();
                    Image sr = g.GetComponent<Image>();
                    if (cm == combinations[last])
                    {
                        sr.color = oranges;
                        if (cm == Combination.royalFlush)
                        {
                            g.transform.FindChild("Text").GetComponent<Text>().color = Color.white;
                            g.transform.FindChild("Prise").GetComponent<Text>().color = Color.white;
                        }
                        image.enabled = true;
                    }
                    else
                    {
                        sr.color = grays;
                        image.enabled = false;
                    }
                }
                // River payout on the buy-in: multiplier × buy-in plus the buy-in. Example: a 100
                // buy-in with a flush gives 600, and one pair gives back 100. With no combination
                // at all FirstWin stays 0.
                if (toShow == 5)
                {
                    FirstWin = (long)(Bet.GetPersents(combinations[last]) * FirstBet + FirstBet);
                    if (FirstWin > 0)
                    {
                        AchivmentsController.handsWons++;
                    }
                }

                // Spawns a highlight effect on each board card and each hand card that is part of
                // the best combination.
                Mast[] ca = Mast.getByCombination(combinations[last], lst.ToArray());
                for (int j = 0; j < ca.Length; j++)
                {
                    for (int p = 0; p < sets.Length; p++)
                    {
                        if (ca[j] == setm[p])
                        {
                            GameObject go = (GameObject)Instantiate(winEffetPrefab, sets[p].transform.position, Quaternion.identity);
                            wins.Add(go);
                            go.transform.localScale = sets[p].transform.parent.localScale;
                            go.transform.SetParent(winsParent, true);
                            foreach (Transform t in go.transform)
                            {
                                t.localScale = go.transform.localScale;
                            }
                            break;
                        }
                    }
                }
                for (int j = 0; j < ca.Length; j++)
                {
                    for (int p = 0; p < mys.Length; p++)
                    {
                        if (ca[j] == mym[p])
                        {
                            GameObject prf = (GameObject)Instantiate(winEffetPrefab, mys[p].transform.position, mys[p].transform.rotation);
                            wins.Add(prf);
                            Vector3 hc = mys[p].transform.localScale;
                            prf.transform.localScale = new Vector3(hc.x, hc.y, hc.x);
                            prf.transform.SetParent(winsParent, true);
                            foreach (Transform t in prf.transform)
                            {
                                t.localScale = prf.transform.localScale;
                            }
                            break;
                        }
                    }
                }
            }
            // Ordinary bets expire after one reveal, whether they won or not; all-streets bets
            // stay.
            for (int i = bets.Count - 1; i >= 0; i--)
            {
                if (!bets[i].allStreets)
                {
                    bets.RemoveAt(i);
                }
            }
            // At the river, money gains the buy-in times the multiplier, or loses the buy-in when
            // no combination was made.
            if (isCombs && toShow == 5)
            {
                money += (long)(startMoney * Bet.GetPersents(comb));
            }
            else
            {
                if (toShow == 5)
                {
                    money -= startMoney;
                }
            }
            totalMoneyTex.text = moneyStr(totalMoney);
            moneyTex.text = moneyStr(startMoney + FlopBet + TurnBet + RiverBet);
            // River summary: the net result is all street wins minus all bets. It picks the win or
            // lose panel and starts the 2 s delay before Update shows the result.
            if (toShow == 5)
            {
                AchivmentsController.playedHands++;
                AchivmentsController.main.Updates(combinations);
                long winTot = FirstWin + FlopWin + TurnWin + RiverWin - (FirstBet + FlopBet + TurnBet + RiverBet);
                if (winTot < 0)
                {
                    loseUI.SetActive(true);
                    winUI.SetActive(false);
                    firstBet.color = flopBet.color = turnBet.color = riverBet.color = Color.white;
                    totalWinLab.text = myLanguage.lost + ":";
                    totalWin.text = moneyStr(-winTot);
                    totalWinLab.color = totalWin.color = Color.red;
                }
                else
                {
                    winUI.SetActive(true);
                    loseUI.SetActive(false);
                    totalWinLab.text = myLanguage.won + ":";
                    totalWin.text = moneyStr(winTot);
                }
                winTimer = 2;
                firstBet.text = myLanguage.buyIn + " " + moneyStr(FirstBet);
                // Each street row shows the bet and what it returned. A street without a bet shows
                // -- and an empty result, and a street with a bet but no return turns red.
                firstWin.text = FirstWin <= 0 ? " " + myLanguage.lost : moneyStr(FirstWin) + " " + myLanguage.won;
                if (FirstWin == 0)
                {
                    firstBet.color = Color.red;
                    firstWin.color = Color.red;
                }

                flopBet.text = myLanguage.flop + " " + moneyStr(FlopBet);
                flopWin.text = FlopWin <= 0 ? " " + myLanguage.lost : moneyStr(FlopWin) + " " + myLanguage.won;
                if (FlopBet == 0)
                {
                    flopBet.text = myLanguage.flop + " --";
                    flopWin.text = string.Empty;
                }
                else
                {
                    if (FlopWin == 0)
                    {
                        flopBet.color = Color.red;
                        flopWin.color = Color.red;
                    }
                }

                turnBet.text = myLanguage.turn + " " + moneyStr(TurnBet);
                turnWin.text = TurnWin <= 0 ? " " + myLanguage.lost : moneyStr(TurnWin) + " " + myLanguage.won;
                if (TurnBet == 0)
                {
                    turnBet.text = myLanguage.turn + " --";
                    turnWin.text = string.Empty;
                }
                else
                {
                    if (TurnWin == 0)
                    {
                        turnBet.color = Color.red;
                        turnWin.color = Color.red;
                    }
                }

                riverBet.text = myLanguage.river + " " + moneyStr(RiverBet);
                riverWin.text = RiverWin <= 0 ? " " + myLanguage.lost : moneyStr(RiverWin) + " " + myLanguage.won;
                if (RiverBet == 0)
                {
                    riverBet.text = myLanguage.river + " --";
                    riverWin.text = string.Empty;
                }
                else
                {
                    if (RiverWin == 0)
                    {
                        riverBet.color = Color.red;
                        riverWin.color = Color.red;
                    }
                }

                // The same per-street results are added to the log in green or red, followed by
                // the net total.
                if (FlopBet > 0)
                {
                    AttElement(myLanguage.flop + " " + FlopBet + " : " + (FlopWin <= 0 ? myLanguage.lost : FlopWin + " " + myLanguage.won), FlopWin <= 0 ? Color.red : Color.green);
                }
                if (TurnBet > 0)
                {
                    AttElement(myLanguage.turn + " " + TurnBet + " : " + (TurnWin <= 0 ? myLanguage.lost : TurnWin + " " + myLanguage.won), TurnWin <= 0 ? Color.red : Color.green);
                }
                if (RiverBet > 0)
                {
                    AttElement(myLanguage.river + " " + RiverBet + " : " + (RiverWin <= 0 ? myLanguage.lost : RiverWin + " " + myLanguage.won), RiverWin <= 0 ? Color.red : Color.green);
                }
                if (winTot < 0)
                {
                    AttElement(myLanguage.lost + ": " + (-winTot), Color.red);
                }
                else
                {
                    AttElement(myLanguage.won + ": " + winTot, Color.green);
                }
                // Preselects the last stake in the next-hand list, falling back to the first
                // option when no option matches.
                Dropdown resultDown = resultDownUI.GetComponent<Dropdown>();
                bool isFound = false;
                for (int i = 0; i < resultDown.options.Count; i++)
                {
                    int resultStay = 0;
                    if (int.TryParse(resultDown.options[i].text.Replace(" ", string.Empty), out resultStay))
                    {
                        if (resultStay == oltStavka)
                        {
                            resultDown.value = i;
                            isFound = true;
                            break;
                        }
                    }
                }
                if (!isFound)
                {
                    resultDown.value = 0;
                }
                resultDown.RefreshShownValue();
            }
        }
    }

    /// <summary>
    /// Formats with commas every three digits from the right; negatives show as 0. Example: 1234567
    /// gives 1,234,567, and 1000 gives 1,000 because no comma is added before the first digit.
    /// </summary>
    public static string moneyStr(long mon)
    {
        if (mon < 0)
        {
            return "0";
        }
        string str = mon.ToString();
        if (str.Length <= 3)
        {
            return str;
        }
        string new_str = string.Empty;
        int de = 0;
        for (int i = str.Length - 1; i >= 0; i--)
        {
            new_str = str[i] + new_str;
            de++;
            if (de == 3 && i > 0)
            {
                new_str = "," + new_str;
                de = 0;
            }
        }
        return new_str;
    }

    /// <summary>
    /// Hands out table slots in order, marking each as used until Shows clears enPoses. When all
    /// slots are taken it returns the origin.
    /// </summary>
    public Vector3 getFreePlase()
    {
        for (int i = 0; i < toPoses.Length; i++)
        {
            if (!enPoses.Contains(i))
            {
                enPoses.Add(i);
                return toPoses[i].transform.position;
            }
        }
        return Vector3.zero;
    }

    /// <summary>
    /// A dealt card is still on the table unless the player picked it.
    /// </summary>
    private bool isInTable(int i)
    {
        return !onRemove.Contains(i);
    }

    /// <summary>
    /// Bet dialog state: type tells whether the combination step is done, selKomb and selComb hold
    /// the chosen combination, and selMon and selInt hold the chosen amount.
    /// </summary>
    private bool type;
    private Transform selKomb;
    private Combination selComb;
    private Transform selMon;
    private long selInt;

    /// <summary>
    /// Opens the side-bet dialog on its combination step, unless the balance is under 100 or the
    /// river is out. The label names the next street: flop before the flop, turn after the flop,
    /// river after the turn.
    /// </summary>
    private void ShowBets()
    {
        if (totalMoney < 100 || shows >= 5)
        {
            return;
        }
        betsUI.SetActive(true);
        buttonsUI.SetActive(false);
        string bet = myLanguage.preflop;
        if (shows < 3)
        {
            bet = myLanguage.flop;
        }
        if (shows == 3)
        {
            bet = myLanguage.turn;
        }
        else if (shows == 4)
        {
            bet = myLanguage.river;
        }
        betsUI.transform.FindChild("View").gameObject.SetActive(true);
        betsUI.transform.FindChild("Bets").gameObject.SetActive(false);
        // Clears any earlier selection so each opening starts fresh.
        if (selKomb != null)
        {
            selKomb.FindChild("Toggle").gameObject.SetActive(false);
            selKomb = null;
        }
        selMon = null;
        selInt = 0;
        type = false;
        // Disables combinations already made by the visible cards, and those already covered by an
        // all-streets bet.
        foreach (Transform viv in betsUI.transform.FindChild("View"))
        {
            Transform lay = viv.FindChild("Layout");
            foreach (Combination cm in combinations)
            {
                if (lay.FindChild("Text").GetComponent<Text>().text.ToLower() == Mast.CombinationToString(cm).ToLower())
                {
                    viv.GetComponent<Button>().interactable = false;
                    lay.FindChild("Image").GetComponent<Image>().color = Color.gray;
                    break;
                }
            }
            foreach (Bet b in bets)
            {
                if (lay.FindChild("Text").GetComponent<Text>().text.ToLower() == Mast.CombinationToString(b.combination).ToLower() && b.allStreets)
                {
                    viv.GetComponent<Button>().interactable = false;
                    lay.FindChild("Image").GetComponent<Image>().color = Color.gray;
                    break;
                }
            }
        }
        betsUI.transform.FindChild("BetText").GetComponent<Text>().text = myLanguage.makeBetOn + " " + bet;
        betsUI.transform.FindChild("Bet").FindChild("Text").GetComponent<Text>().text = myLanguage.betOn + " " + bet;
    }
    public void BetMoney(UnityEngine.UI.Dropdown tp)
    {
    }
    /// <summary>
    /// Selects the tapped combination, or clears the selection when it is tapped again. The object
    /// name is parsed as English, and Combination.nothing never becomes selComb.
    /// </summary>
    public void BetKombSel(GameObject obj)
    {
        foreach (Transform ob in betsUI.transform.FindChild("View").transform)
        {
            if (obj.transform == ob && ob == selKomb)
            {
                selKomb.FindChild("Toggle").gameObject.SetActive(false);
                selKomb = null;
            }
            else
            {
                if (obj.transform == ob)
                {
                    if (selKomb != null)
                    {
                        selKomb.FindChild("Toggle").gameObject.SetActive(false);
                    }
                    selKomb = ob;
                    selKomb.FindChild("Toggle").gameObject.SetActive(true);
                }
            }
        }
        if (selKomb != null)
        {
            Combination cm = Mast.parse(selKomb.name, LanguageKontrol.english);
            if (cm != Combination.nothing)
            {
                selComb = cm;
            }
        }
    }

    /// <summary>
    /// Selects the tapped amount, or clears it when tapped again. The name is parsed as a number,
    /// and the English all-in name means the whole balance. Both bet buttons are turned on only
    /// while an amount is selected.
    /// </summary>
    public void BetMonSel(GameObject obj)
    {
        foreach (Transform ob in betsUI.transform.FindChild("Bets").FindChild("Viewport").FindChild("Content").transform)
        {
            if (obj.transform == ob && ob == selMon)
            {
                selMon.FindChild("Toggle").gameObject.SetActive(false);
                selMon = null;
            }
            else
            {
                if (obj.transform == ob)
                {
                    if (selMon != null)
                    {
                        selMon.FindChild("Toggle").gameObject.SetActive(false);
                    }
                    selMon = ob;
                    selMon.FindChild("Toggle").gameObject.SetActive(true);
                }
            }
        }
        selInt = 0;
        if (selMon != null)
        {
            if (selMon.name.ToLower() == LanguageKontrol.english.allIn.ToLower())
            {
                selInt = totalMoney;
            }
            else
            {
                long.TryParse(selMon.name.Replace(" ", string.Empty), out selInt);
            }
            betsUI.transform.FindChild("Bet").GetComponent<Image>().sprite = redButton;
            betsUI.transform.FindChild("BetAll").GetComponent<Image>().sprite = redButton;
            betsUI.transform.FindChild("Bet").GetComponent<Button>().interactable = true;
            betsUI.transform.FindChild("BetAll").GetComponent<Button>().interactable = true;
        }
        else
        {
            betsUI.transform.FindChild("Bet").GetComponent<Image>().sprite = disabledButton;
            betsUI.transform.FindChild("BetAll").GetComponent<Image>().sprite = disabledButton;
            betsUI.transform.FindChild("Bet").GetComponent<Button>().interactable = false;
            betsUI.transform.FindChild("BetAll").GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Works in two steps. The first call switches from combinations to amounts once a combination
    /// is chosen. The second creates the bet, unless its combination is already made or the amount
    /// exceeds the balance. It then takes the stake, adds it to the street being bet on and reveals
    /// that street through NextStreet.
    /// </summary>
    public void MakeBet(bool allStreets = false)
    {
        if (!type)
        {
            if (selKomb != null && selComb != Combination.nothing)
            {
                type = true;
                betsUI.transform.FindChild("View").gameObject.SetActive(false);
                betsUI.transform.FindChild("Bets").gameObject.SetActive(true);
                betsUI.transform.FindChild("Bet").GetComponent<Image>().sprite = disabledButton;
                betsUI.transform.FindChild("BetAll").GetComponent<Image>().sprite = disabledButton;
                foreach (Transform lay in betsUI.transform.FindChild("Bets").FindChild("Viewport").FindChild("Content"))
                {
                    lay.FindChild("Toggle").gameObject.SetActive(false);
                }
            }
            return;
        }
        Bet make = new Bet();
        make.combination = selComb;
        make.allStreets = allStreets;
        bool isNot = false;
        for (int i = 0; i < combinations.Length; i++)
        {
            if (combinations[i] == make.combination)
            {
                isNot = true;
            }
        }
        if (isNot)
        {
            return;
        }

        make.money = selInt;
        print(make.money);
        if (make.money > totalMoney)
        {
            return;
        }
        bets.Add(make);
        AttElement(myLanguage.betOn + " " + Mast.CombinationToString(make.combination) + " " + make.money);
        totalMoney -= make.money;
        // Bets placed before the flop count toward the flop, after the flop toward the turn, and
        // after the turn toward the river.
        if (shows < 3)
        {
            FlopBet += make.money;
        }
        if (shows == 3)
        {
            TurnBet += make.money;
        }
        if (shows == 4)
        {
            RiverBet += make.money;
        }
        GetComponent<AudioSource>().PlayOneShot(betAu);
        totalMoneyTex.text = moneyStr(totalMoney);
        betsUI.SetActive(false);
        buttonsUI.SetActive(true);
        NextStreet();
    }

    /// <summary>
    /// Closes the bet dialog without betting.
    /// </summary>
    public void loseBet()
    {
        betsUI.SetActive(false);
        buttonsUI.SetActive(true);
    }

    /// <summary>
    /// Appends a line to the hand log. A colour with zero alpha, the default, becomes white.
    /// </summary>
    private void AttElement(string tex, Color kolr = default(Color))
    {
        if (kolr.a == 0)
        {
            kolr = Color.white;
        }
        // The template is switched on only while it is copied, so the copy is active while the
        // template stays hidden.
        uiPrefab.SetActive(true);
        GameObject t = Instantiate(uiPrefab, uiPrefab.transform.position, Quaternion.identity) as GameObject;
        uis.Add(t);
        t.transform.SetParent(uiPrefab.transform.parent, true);
        t.transform.FindChild("Text").GetComponent<Text>().text = tex;
        t.transform.FindChild("Text").GetComponent<Text>().color = kolr;
        t.transform.GetComponent<RectTransform>().offsetMax = uiPrefab.GetComponent<RectTransform>().offsetMax;
        // Each new line sits below the previous ones by offs. The container grows by one line
        // height, so the log scrolls.
        t.transform.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, offs);
        t.transform.localScale = Vector3.one;
        offs += t.GetComponent<RectTransform>().sizeDelta.y * t.transform.lossyScale.y;
        uiPrefab.transform.parent.GetComponent<RectTransform>().sizeDelta += new Vector2(0, t.GetComponent<RectTransform>().sizeDelta.y);
        uiPrefab.SetActive(false);
    }
    /// <summary>
    /// Running vertical offset of the next log line in world units.
    /// </summary>
    private float offs = 0;

}
