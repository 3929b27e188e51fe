/*
 * Tracks poker achievement progress. Static counters of played hands, made combinations and wins
 * sit beside a level index for each achievement type. Updates compares each counter with the next
 * threshold in the inspector-set Settings table. When a threshold is met, OnAhive credits the
 * award to Main.totalMoney, queues a notice and saves, and Update then shows the queued notices
 * one at a time. UpUI rebuilds the list of achievement rows from a template, showing the current
 * target and the levels reached. Start runs load before UpUI and Updates so that both use the
 * stored progress, and every count is kept in PlayerPrefs under its field name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AchivmentsController : MonoBehaviour
{

    /// <summary>
    /// Assigned in Start, so it refers to the last instance that started.
    /// </summary>
    public static AchivmentsController main;

    /// <summary>
    /// The counters are static, so they outlive any one instance. In this class playedHands,
    /// handsWons and the two hittedOn counters are set only by load.
    /// </summary>
    public static int playedHands = 0;

    /// <summary>
    /// Combination counters, each raised by one in Updates for every matching Combination value it
    /// receives.
    /// </summary>
    public static int twoPairs = 0;
    public static int threeOfKinds = 0;
    public static int straights = 0;
    public static int flushs = 0;
    public static int fullHouses = 0;
    public static int fourOfKinds = 0;
    public static int straightFlushs = 0;
    public static int royalFlushs = 0;

    public static int hittedOnTurns = 0;
    public static int hittedOnRivers = 0;

    public static int handsWons = 0;

    /// <summary>
    /// Each Lev field is the index into the matching Settings.levels array of the next level not
    /// yet earned, which is also the number of levels earned. It only grows, by at most one per
    /// Updates pass.
    /// </summary>
    public static int playedHandsLev = 0;

    public static int twoPairsLev = 0;
    public static int threeOfKindsLev = 0;
    public static int straightsLev = 0;
    public static int flushsLev = 0;
    public static int fullHousesLev = 0;
    public static int fourOfKindsLev = 0;
    public static int straightFlushsLev = 0;
    public static int royalFlushsLev = 0;

    public static int hittedOnTurnsLev = 0;
    public static int hittedOnRiversLev = 0;

    public static int bankRollsLev = 0;
    public static int handsWonsLev = 0;

    /// <summary>
    /// Notice object shown by Update. It needs children named Text and Prise.
    /// </summary>
    public GameObject popupUI;

    /// <summary>
    /// Row template. Its parent is the list container whose other children UpUI replaces. It needs
    /// children named Text, Prise and Complete, plus toggles whose names start with Level.
    /// </summary>
    public GameObject prefabUI;

    /// <summary>
    /// Inspector-set table. The array index is what OnAhive and the notice queue store to find a
    /// name and an award later.
    /// </summary>
    public Settings[] settings;
    int[] levels;
    LangSetter myLanguage;
    /// <summary>
    /// Seconds left for the notice on screen. Zero or less means none is shown.
    /// </summary>
    float timer = 0f;
    /// <summary>
    /// Queue index of the notice currently on screen.
    /// </summary>
    int shown;
    /// <summary>
    /// A value of -1 marks that the list container's starting height has not been recorded yet.
    /// </summary>
    float listHeight = -1f;

    void Start()
    {
        myLanguage = GetComponent<LangSetter>();
        main = this;
        load();
        UpUI();
        // Passing null skips the tallying step and only checks thresholds. Levels already met by
        // the loaded counters or the current bankroll are therefore granted at start.
        Updates(null);
    }

    public void UpUI()
    {
        // Every row but the template is removed first, so a rebuild never doubles the rows.
        // Destroy takes effect at the end of the frame, so the walk over the children is not
        // disturbed. The list goes back to its height before the first build.
        foreach (Transform tr in prefabUI.transform.parent)
        {
            if (tr.gameObject != prefabUI)
                Destroy(tr.gameObject);
        }
        RectTransform list = prefabUI.transform.parent.GetComponent<RectTransform>();
        if (listHeight < 0)
            listHeight = list.sizeDelta.y;
        list.sizeDelta = new Vector2(list.sizeDelta.x, listHeight);
        // The template is enabled while it is cloned so that the clones come out active, and it is
        // disabled again after the loop.
        prefabUI.SetActive(true);

        float dy = 0;
        for (int i = 0; i < settings.Length; i++)
        {
            Settings s = settings[i];
            // Turn and river achievements get no row, though Updates still grants them.
            if (s.type == AchivmentType.hittedOnRiver || s.type == AchivmentType.hittedOnTurn || s == null || s.levels == null || prefabUI == null)
                continue;
            GameObject go = (GameObject)Instantiate(prefabUI, prefabUI.transform.position, Quaternion.identity);
            // Keeping world position leaves the clone where the template is; the vertical offset
            // is applied further down.
            go.transform.SetParent(prefabUI.transform.parent, true);
            go.transform.FindChild("Text").GetComponent<Text>().text = myLanguage.translate(s.name);
            go.transform.localScale = Vector3.one;

            //цель и награда
            int dop = getLevByType(s.type);
            int curr;
            int need;
            int prize;
            // A dop equal to the level count means every level is earned, so the target and prize
            // are hidden. Example: with levels needing 10, 50 and 100, one level earned and a
            // counter of 23, dop is 1, the prize is levels[1].award and the progress text reads 23
            // / 50.
            if (dop < s.levels.Length)
            {
                curr = getByType(s.type);
                need = s.levels[dop].needed;
                prize = s.levels[dop].award;
                go.transform.FindChild("Prise").gameObject.GetComponent<Text>().text = Main.moneyStr(prize);
                go.transform.FindChild("Complete").gameObject.GetComponent<Text>().text = Main.moneyStr(curr) + " / " + Main.moneyStr(need);
            }
            else
            {
                go.transform.FindChild("Prise").gameObject.SetActive(false);
                go.transform.FindChild("Complete").gameObject.SetActive(false);
            }

            //уровни
            int menshe = 0;
            // Walks the Level children from last to first. menshe counts the hidden ones met so
            // far, and every visible one met afterwards slides right by 15 units per hidden one.
            // With children Level1 to Level5 in that order and three levels, Level5 and Level4 are
            // hidden, and Level3, Level2 and Level1 each move 30 units.
            for (int j = go.transform.childCount - 1; j >= 0; j--)
            {
                if (go.transform.GetChild(j).name.StartsWith("Level"))
                {
                    // Only the sixth character of the name is read, so the single digit after
                    // Level gives the level number, counted from one.
                    int indx = int.Parse(go.transform.GetChild(j).name[5].ToString());
                    if (indx - 1 >= s.levels.Length)
                    {
                        go.transform.GetChild(j).gameObject.SetActive(false);
                        menshe++;
                    }
                    else
                    {
                        // Levels below dop are the earned ones and are shown ticked. Others keep
                        // whatever toggle state the template had.
                        if (indx - 1 < dop)
                        {
                            go.transform.GetChild(j).GetComponent<Toggle>().isOn = true;
                        }
                        go.transform.GetChild(j).GetComponent<RectTransform>().anchoredPosition += new Vector2(15 * menshe, 0);
                    }
                }
            }

            // dy is the summed world-space height of the earlier rows, so each row sits below the
            // one before. The container grows by the row's local height so that it fits every row.
            go.transform.position -= new Vector3(0, dy);
            dy += (go.GetComponent<RectTransform>().sizeDelta.y) * go.transform.lossyScale.y;
            prefabUI.transform.parent.GetComponent<RectTransform>().sizeDelta += new Vector2(0, go.GetComponent<RectTransform>().sizeDelta.y);
        }
        prefabUI.SetActive(false);
    }

    /// <summary>
    /// First adds one to the counter for each combination in koms; duplicates count each time, and
    /// values not listed below add nothing. Then, for each Settings entry, at most one level is
    /// granted. A counter that has passed two thresholds earns the second level only on a later
    /// call. Example: with thresholds 10 and 50 and twoPairs at 60, this call grants level 0 and
    /// the next call grants level 1.
    /// </summary>
    public void Updates(Combination[] koms)
    {
        if (koms != null)
        {
            foreach (Combination comb in koms)
            {
                if (comb == Combination.twoPairs)
                {
                    twoPairs++;
                }
                if (comb == Combination.threeOfKind)
                {
                    threeOfKinds++;
                }
                if (comb == Combination.fourOfKind)
                {
                    fourOfKinds++;
                }
                if (comb == Combination.fullHouse)
                {
                    fullHouses++;
                }
                if (comb == Combination.straight)
                {
                    straights++;
                }
                if (comb == Combination.straightFlush)
                {
                    straightFlushs++;
                }
                if (comb == Combination.royalFlush)
                {
                    royalFlushs++;
                }
                if (comb == Combination.flush)
                {
                    flushs++;
                }
            }
        }

        // i tracks the position in settings, which OnAhive stores so the name and award can be
        // found later.
        int i = 0;
        foreach (Settings s in settings)
        {
            if (s.type == AchivmentsController.AchivmentType.get2Pairs)
            {
                if (twoPairsLev < s.levels.Length && s.levels[twoPairsLev].needed <= twoPairs)
                {
                    OnAhive(s.type, twoPairsLev, i);
                    twoPairsLev++;
                }
            }
            if (s.type == AchivmentsController.AchivmentType.get3OfKind)
            {
                if (threeOfKindsLev < s.levels.Length && s.levels[threeOfKindsLev].needed <= threeOfKinds)
                {
                    OnAhive(s.type, threeOfKindsLev, i);
                    threeOfKindsLev++;
                }
            }
            if (s.type == AchivmentsController.AchivmentType.get4OfKind)
            {
                if (fourOfKindsLev < s.levels.Length && s.levels[fourOfKindsLev].needed <= fourOfKinds)
                {
                    OnAhive(s.type, fourOfKindsLev, i);
                    fourOfKindsLev++;
                }
            }
            if (s.type == AchivmentsController.AchivmentType.getStraight)
            {
                if (straightsLev < s.levels.Length && s.levels[straightsLev].needed <= straights)
                {
                    OnAhive(s.type, straightsLev, i);
                    straightsLev++;
                }
            }
            if (s.type == AchivmentsController.AchivmentType.getFlush)
            {
                if (flushsLev < s.levels.Length && s.levels[flushsLev].needed <= flushs)
                {
                    OnAhive(s.type, flushsLev, i);
                    flushsLev++;
                }
            }
            if (s.type == AchivmentsController.AchivmentType.getFullHouse)
            {
                if (fullHousesLev < s.levels.Length && s.levels[fullHousesLev].needed <= fullHouses)
                {
                    OnAhive(s.type, fullHousesLev, i);
                    fullHousesLev++;
                }
            }
            if (s.type == AchivmentsController.AchivmentType.getRoyalFlush)
            {
                if (royalFlushsLev < s.levels.Length && s.levels[royalFlushsLev].needed <= royalFlushs)
                {
                    OnAhive(s.type, royalFlushsLev, i);
                    royalFlushsLev++;
                }
            }
            if (s.type == AchivmentsController.AchivmentType.getStraightFlush)
            {
                if (straightFlushsLev < s.levels.Length && s.levels[straightFlushsLev].needed <= straightFlushs)
                {
                    OnAhive(s.type, straightFlushsLev, i);
                    straightFlushsLev++;
                }
            }
            // The bankroll target is compared with Main.totalMoney itself, and awards granted by
            // earlier entries in this same loop already count toward it.
            if (s.type == AchivmentsController.AchivmentType.bankRoll)
            {
                if (bankRollsLev < s.levels.Length && s.levels[bankRollsLev].needed <= Main.totalMoney)
                {
                    OnAhive(s.type, bankRollsLev, i);
                    bankRollsLev++;
                }
            }

            if (s.type == AchivmentsController.AchivmentType.playHands)
            {
                if (playedHandsLev < s.levels.Length && s.levels[playedHandsLev].needed <= playedHands)
                {
                    OnAhive(s.type, playedHandsLev, i);
                    playedHandsLev++;
                }
            }
            if (s.type == AchivmentsController.AchivmentType.handsWon)
            {
                if (handsWonsLev < s.levels.Length && s.levels[handsWonsLev].needed <= handsWons)
                {
                    OnAhive(s.type, handsWonsLev, i);
                    handsWonsLev++;
                }
            }

            if (s.type == AchivmentsController.AchivmentType.hittedOnTurn)
            {
                if (hittedOnTurnsLev < s.levels.Length && s.levels[hittedOnTurnsLev].needed <= hittedOnTurns)
                {
                    OnAhive(s.type, hittedOnTurnsLev, i);
                    hittedOnTurnsLev++;
                }
            }
            if (s.type == AchivmentsController.AchivmentType.hittedOnRiver)
            {
                if (hittedOnRiversLev < s.levels.Length && s.levels[hittedOnRiversLev].needed <= hittedOnRivers)
                {
                    OnAhive(s.type, hittedOnRiversLev, i);
                    hittedOnRiversLev++;
                }
            }

            i++;
        }
    }

    /// <summary>
    /// Gives the progress shown as current / target in UpUI. The bankroll is capped at 5,000,000
    /// before the int cast, and a type without a branch gives 0.
    /// </summary>
    int getByType(AchivmentType a)
    {
        if (a == AchivmentType.get2Pairs)
        {
            return twoPairs;
        }
        if (a == AchivmentType.get3OfKind)
        {
            return threeOfKinds;
        }
        if (a == AchivmentType.get4OfKind)
        {
            return fourOfKinds;
        }
        if (a == AchivmentType.getStraight)
        {
            return straights;
        }
        if (a == AchivmentType.getFlush)
        {
            return flushs;
        }
        if (a == AchivmentType.getFullHouse)
        {
            return fullHouses;
        }
        if (a == AchivmentType.getRoyalFlush)
        {
            return royalFlushs;
        }
        if (a == AchivmentType.getStraightFlush)
        {
            return straightFlushs;
        }
        if (a == AchivmentType.bankRoll)
        {
            if (Main.totalMoney > 5000000)
                return 5000000;
            else return (int)Main.totalMoney;
        }

        if (a == AchivmentType.playHands)
        {
            return playedHands;
        }
        if (a == AchivmentType.handsWon)
        {
            return handsWons;
        }

        if (a == AchivmentType.hittedOnTurn)
        {
            return hittedOnTurns;
        }
        if (a == AchivmentType.hittedOnRiver)
        {
            return hittedOnRivers;
        }

        return 0;
    }

    /// <summary>
    /// Gives the Lev field for a type, the index of the next level to earn. UpUI compares it with
    /// the level count to decide whether a target remains; a type without a branch gives 0.
    /// </summary>
    int getLevByType(AchivmentType a)
    {
        if (a == AchivmentType.get2Pairs)
        {
            return twoPairsLev;
        }
        if (a == AchivmentType.get3OfKind)
        {
            return threeOfKindsLev;
        }
        if (a == AchivmentType.get4OfKind)
        {
            return fourOfKindsLev;
        }
        if (a == AchivmentType.getStraight)
        {
            return straightsLev;
        }
        if (a == AchivmentType.getFlush)
        {
            return flushsLev;
        }
        if (a == AchivmentType.getFullHouse)
        {
            return fullHousesLev;
        }
        if (a == AchivmentType.getRoyalFlush)
        {
            return royalFlushsLev;
        }
        if (a == AchivmentType.getStraightFlush)
        {
            return straightFlushsLev;
        }
        if (a == AchivmentType.bankRoll)
        {
            return bankRollsLev;
        }

        if (a == AchivmentType.playHands)
        {
            return playedHandsLev;
        }
        if (a == AchivmentType.handsWon)
        {
            return handsWonsLev;
        }

        if (a == AchivmentType.hittedOnTurn)
        {
            return hittedOnTurnsLev;
        }
        if (a == AchivmentType.hittedOnRiver)
        {
            return hittedOnRiversLev;
        }

        return 0;
    }

    /// <summary>
    /// settingsIndex selects the name and the award of the reached level. The chips are added to
    /// Main.totalMoney right away, so a bankRoll target can be met on a later Updates call by the
    /// prizes alone.
    /// </summary>
    void OnAhive(AchivmentType type, int level, int settingsIndex)
    {
        // The three lists are appended together so that one index names the same notice in each.
        AchsOnStack.Add(type);
        LevelsOnStack.Add(level);
        SettingsOnStack.Add(settingsIndex);
        Main.totalMoney += settings[settingsIndex].levels[level].award;
        // When Main.main is null only the total changes and no label is refreshed.
        if (Main.main != null)
        {
            Main.main.totalMoneyTex.text = Main.moneyStr(Main.totalMoney);
        }
        // The list is rebuilt only while neither game mode is running, so rows seen outside play
        // show the new level at once.
        if (!Main.gameStart && !BattleGame.gameStart)
        {
            UpUI();
        }
        // The keys are set right after each grant rather than only in OnDestroy.
        save();
    }

    /// <summary>
    /// These lists are static, so queued notices outlive this component. Together they form a queue
    /// that is served newest first.
    /// </summary>
    static List<AchivmentType> AchsOnStack = new List<AchivmentType>();
    static List<int> LevelsOnStack = new List<int>();
    static List<int> SettingsOnStack = new List<int>();

    /// <summary>
    /// A positive timer means a notice is on screen; when it runs out, the shown entry is removed
    /// from all three parallel lists in the same frame, so the check below can show the next one at
    /// once.
    /// </summary>
    void Update()
    {

        if (timer > 0)
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                popupUI.SetActive(false);
                AchsOnStack.RemoveAt(shown);
                LevelsOnStack.RemoveAt(shown);
                SettingsOnStack.RemoveAt(shown);
            }
        }

        if (AchsOnStack.Count > 0 && timer <= 0)
        {
            // Each notice stays up for five seconds.
            timer = 5;
            // The newest notice is shown first. Its index is kept in shown because grants made
            // while it is visible are appended after it, and the removal must take this entry
            // rather than one of the newer ones.
            shown = AchsOnStack.Count - 1;
            popupUI.SetActive(true);
            // Text reads the translated name, then x, then the needed value; Prise reads + and the
            // award. Both are looked up through the stored settings index and level.
            popupUI.transform.FindChild("Text").GetComponent<Text>().text =
                myLanguage.translate(settings[SettingsOnStack[SettingsOnStack.Count - 1]].name) + " x " + Main.moneyStr(settings[SettingsOnStack[SettingsOnStack.Count - 1]].levels[LevelsOnStack[LevelsOnStack.Count - 1]].needed);
            popupUI.transform.FindChild("Prise").GetComponent<Text>().text = "+" + Main.moneyStr(settings[SettingsOnStack[SettingsOnStack.Count - 1]].levels[LevelsOnStack[LevelsOnStack.Count - 1]].award);
        }
    }

    /// <summary>
    /// Writes the same keys as save, so the latest values are set when the object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        PlayerPrefs.SetInt("playedHands", playedHands);

        PlayerPrefs.SetInt("twoPairs", twoPairs);
        PlayerPrefs.SetInt("threeOfKinds", threeOfKinds);
        PlayerPrefs.SetInt("straights", straights);
        PlayerPrefs.SetInt("flushs", flushs);
        PlayerPrefs.SetInt("fullHouses", fullHouses);
        PlayerPrefs.SetInt("fourOfKinds", fourOfKinds);
        PlayerPrefs.SetInt("straightFlushs", straightFlushs);
        PlayerPrefs.SetInt("royalFlushs", royalFlushs);

        PlayerPrefs.SetInt("hittedOnTurns", hittedOnTurns);
        PlayerPrefs.SetInt("hittedOnRivers", hittedOnRivers);

        PlayerPrefs.SetInt("handsWons", handsWons);

        PlayerPrefs.SetInt("playedHandsLev", playedHandsLev);

        PlayerPrefs.SetInt("twoPairsLev", twoPairsLev);
        PlayerPrefs.SetInt("threeOfKindsLev", threeOfKindsLev);
        PlayerPrefs.SetInt("straightsLev", straightsLev);
        PlayerPrefs.SetInt("flushsLev", flushsLev);
        PlayerPrefs.SetInt("fullHousesLev", fullHousesLev);
        PlayerPrefs.SetInt("fourOfKindsLev", fourOfKindsLev);
        PlayerPrefs.SetInt("straightFlushsLev", straightFlushsLev);
        PlayerPrefs.SetInt("royalFlushsLev", royalFlushsLev);

        PlayerPrefs.SetInt("hittedOnTurnsLev", hittedOnTurnsLev);
        PlayerPrefs.SetInt("hittedOnRiversLev", hittedOnRiversLev);

        PlayerPrefs.SetInt("bankRollsLev", bankRollsLev);
        PlayerPrefs.SetInt("handsWonsLev", handsWonsLev);
    }

    /// <summary>
    /// Every counter and level index is stored as a PlayerPrefs int under its field name, and load
    /// reads the same keys.
    /// </summary>
    public void save()
    {
        PlayerPrefs.SetInt("playedHands", playedHands);

        PlayerPrefs.SetInt("twoPairs", twoPairs);
        PlayerPrefs.SetInt("threeOfKinds", threeOfKinds);
        PlayerPrefs.SetInt("straights", straights);
        PlayerPrefs.SetInt("flushs", flushs);
        PlayerPrefs.SetInt("fullHouses", fullHouses);
        PlayerPrefs.SetInt("fourOfKinds", fourOfKinds);
        PlayerPrefs.SetInt("straightFlushs", straightFlushs);
        PlayerPrefs.SetInt("royalFlushs", royalFlushs);

        PlayerPrefs.SetInt("hittedOnTurns", hittedOnTurns);
        PlayerPrefs.SetInt("hittedOnRivers", hittedOnRivers);

        PlayerPrefs.SetInt("handsWons", handsWons);

        PlayerPrefs.SetInt("playedHandsLev", playedHandsLev);

        PlayerPrefs.SetInt("twoPairsLev", twoPairsLev);
        PlayerPrefs.SetInt("threeOfKindsLev", threeOfKindsLev);
        PlayerPrefs.SetInt("straightsLev", straightsLev);
        PlayerPrefs.SetInt("flushsLev", flushsLev);
        PlayerPrefs.SetInt("fullHousesLev", fullHousesLev);
        PlayerPrefs.SetInt("fourOfKindsLev", fourOfKindsLev);
        PlayerPrefs.SetInt("straightFlushsLev", straightFlushsLev);
        PlayerPrefs.SetInt("royalFlushsLev", royalFlushsLev);

        PlayerPrefs.SetInt("hittedOnTurnsLev", hittedOnTurnsLev);
        PlayerPrefs.SetInt("hittedOnRiversLev", hittedOnRiversLev);

        PlayerPrefs.SetInt("bankRollsLev", bankRollsLev);
        PlayerPrefs.SetInt("handsWonsLev", handsWonsLev);
    }

    public void load()
    {
        // Without the playedHands key nothing is read and the static values stay as they are. save
        // and OnDestroy write all keys together, so this one key stands for the rest.
        if (!PlayerPrefs.HasKey("playedHands"))
            return;
        playedHands = PlayerPrefs.GetInt("playedHands");

        twoPairs = PlayerPrefs.GetInt("twoPairs");
        threeOfKinds = PlayerPrefs.GetInt("threeOfKinds");
        straights = PlayerPrefs.GetInt("straights");
        flushs = PlayerPrefs.GetInt("flushs");
        fullHouses = PlayerPrefs.GetInt("fullHouses");
        fourOfKinds = PlayerPrefs.GetInt("fourOfKinds");
        straightFlushs = PlayerPrefs.GetInt("straightFlushs");
        royalFlushs = PlayerPrefs.GetInt("royalFlushs");

        hittedOnTurns = PlayerPrefs.GetInt("hittedOnTurns");
        hittedOnRivers = PlayerPrefs.GetInt("hittedOnRivers");

        handsWons = PlayerPrefs.GetInt("handsWons");

        playedHandsLev = PlayerPrefs.GetInt("playedHandsLev");

        twoPairsLev = PlayerPrefs.GetInt("twoPairsLev");
        threeOfKindsLev = PlayerPrefs.GetInt("threeOfKindsLev");
        straightsLev = PlayerPrefs.GetInt("straightsLev");
        flushsLev = PlayerPrefs.GetInt("flushsLev");
        fullHousesLev = PlayerPrefs.GetInt("fullHousesLev");
        fourOfKindsLev = PlayerPrefs.GetInt("fourOfKindsLev");
        straightFlushsLev = PlayerPrefs.GetInt("straightFlushsLev");
        royalFlushsLev = PlayerPrefs.GetInt("royalFlushsLev");

        hittedOnTurnsLev = PlayerPrefs.GetInt("hittedOnTurnsLev");
        hittedOnRiversLev = PlayerPrefs.GetInt("hittedOnRiversLev");

        bankRollsLev = PlayerPrefs.GetInt("bankRollsLev");
        handsWonsLev = PlayerPrefs.GetInt("handsWonsLev");
    }

    /// <summary>
    /// One achievement. name is the key passed to translate, type picks the counter and the Lev
    /// field, and levels is ordered so that index n is the n-th level to earn.
    /// </summary>
    [System.Serializable]
    public class Settings
    {
        public string name;
        public AchivmentType type;
        public Level[] levels;
    }

    /// <summary>
    /// needed is the counter value, or the bankroll for bankRoll, that earns the level, checked
    /// with less-or-equal. award is added to Main.totalMoney when the level is earned.
    /// </summary>
    [System.Serializable]
    public class Level
    {
        public int needed;
        public int award;
    }

    /// <summary>
    /// Each value maps to one counter and one Lev field in getByType and getLevByType. Unity stores
    /// enum fields in serialized Settings by number, so inserting or reordering values changes
    /// which type existing entries hold.
    /// </summary>
    public enum AchivmentType
    {
        playHands,

        get2Pairs,
        get3OfKind,
        getStraight,
        getFlush,
        getFullHouse,
        get4OfKind,
        getStraightFlush,
        getRoyalFlush,

        hittedOnTurn,
        hittedOnRiver,

        bankRoll,

        handsWon
    }
}
