/*
 * Plays one hold'em style hand against an opponent. StartBattle takes the stake from the total,
 * deals fifteen distinct random cards and resets the timers. Update then deals the four hole cards
 * in turn and reveals the community cards three, four and five at a time. After each reveal's card
 * moves finish, it calls HekKombines to highlight the player's best combination. On the fifth card
 * HekKombines decides the winner and arms a two-second win or loss timer, after which Update shows
 * the results panel and sets Main.money to the payout or to zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleGame : MonoBehaviour {

	/// <summary>
	/// Selects the three-player branches; while it is set, Update deals no hole cards and
	/// HekKombines decides no winner.
	/// </summary>
	public static bool threePlayers = false;
	/// <summary>
	/// Set by Update once the fourth hole card is dealt; only then does the community-card reveal
	/// countdown run.
	/// </summary>
	public static bool gameStart = false;
	private Mast[] masts;

	public GameObject myUi,spritesUI,kombLab,winFirst,winSe,winThree;
	public GameObject winPrefab;

	public GameObject resultsUI,winUI,lostUI,resultsWonLab,winCombinationUI;
	public GameObject resultsMoneyLab,resultsBuyin, resultsBuyinUI;
	public UnityEngine.UI.Text moneyTex;
	public SpriteRenderer[] sets = new SpriteRenderer[5];
	public SpriteRenderer[] battles = new SpriteRenderer[6];
	public SpriteRenderer[] mys = new SpriteRenderer[2];

	[HideInInspector]
	public Mast[] setm = new Mast[15];
	[HideInInspector]
	public Mast[] set = new Mast[5];
	[HideInInspector]
	public Mast[] battlem = new Mast[6];
	[HideInInspector]
	public Mast[] mym = new Mast[2];
	public Sprite bak;

	public Main main;
	/// <summary>
	/// Number of community cards revealed: 0 before the flop, then 3, 4 and 5; Show stops at 5 and
	/// HekKombines settles the hand at 5.
	/// </summary>
	private int show = 0;

	/// <summary>
	/// Combination last highlighted for the player; after a win it is replaced by the final
	/// combination, which selects the payout multiplier.
	/// </summary>
	private Combination olt = Combination.highHand;
	/// <summary>
	/// Top card of the combination when it last matched olt, so an unchanged combination with the
	/// same top card keeps its effects.
	/// </summary>
	private Mast oltHighCard;

 	/// <summary>
 	/// StartBattle also calls this while main is still null, so the cached deck and translated
 	/// dropdown labels exist before the first deal.
 	/// </summary>
 	void Start(){
		main = GetComponent<Main>();
		masts = main.masts;

		var drop = resultsBuyinUI.GetComponent<UnityEngine.UI.Dropdown> ();
		for (int i = 0; i < drop.options.Count; i++) {
			drop.options [i].text = Main.main.gameObject.GetComponent<LangSetter> ().translate (drop.options [i].text);
		}
	}

	/// <summary>
	/// The translated all-in label maps to -2, and any other option is parsed with spaces removed,
	/// so "10 000" becomes 10000; a non-numeric label makes int.Parse throw.
	/// </summary>
	private void SetBuyInOnEnt(){
		var drop = resultsBuyinUI.GetComponent<UnityEngine.UI.Dropdown> ();
		if (drop.options [drop.value].text.ToLower () == Main.myLanguage.allIn.ToLower ()) {
			Main.nextMoney = - 2;
		} else {
			Main.nextMoney = int.Parse (drop.options [drop.value].text.Replace (" ", string.Empty));
		}
		Main.oltStavka = Main.nextMoney;
	}

	/// <summary>
	/// Sets Main.isBattle even when the stake or total is zero or less, but in that case returns
	/// before touching the UI or the balance.
	/// </summary>
	public void StartBattle(){
		if (main == null || masts == null) {
			Start ();
		}
		main.noLives.SetActive (false);

		var drop = resultsBuyinUI.GetComponent<UnityEngine.UI.Dropdown> ();
		// Mirrors the main screen's buy-in choice into the results dropdown.
		drop.value = GetComponent<Main> ().dropDownUI.transform.FindChild ("Dropdown").GetComponent<UnityEngine.UI.Dropdown> ().value;
		drop.RefreshShownValue ();
		Main.oltStavka = Main.money;
		if (drop.options [drop.value].text.ToLower () == Main.myLanguage.allIn.ToLower ()) {
			Main.nextMoney = - 2;
		}

		Main.isBattle = true;

		if (Main.money <= 0 || Main.totalMoney <= 0) {
			return;
		}

		myUi.SetActive (true);
		spritesUI.SetActive (true);
		main.zeroBalanse.SetActive (false);
		main.noMoney.SetActive (false);

		// The stake leaves the total here; Update later replaces Main.money with the payout or
		// zero, and the shown total adds it back.
		Main.totalMoney -= Main.money;
		Main.startMoney = Main.money;

		moneyTex.text = Main.moneyStr (Main.money);
		main.totalMoneyTex.text = Main.moneyStr (Main.totalMoney);

		main.dropDownUI.SetActive(false);
		main.showUI.SetActive(false);
		main.handUI1.SetActive(false);

		// Draws fifteen distinct cards by removing each random pick from the list; masts must hold
		// at least fifteen, or an empty list gets indexed.
		List<Mast> all = new List<Mast>(masts);
		System.Random rand = new System.Random();
		all.Reverse();
		for (int i = 0; i < setm.Length; i++) {
			int n = 0;
			n = rand.Next(0,all.Count);
			setm[i] = all[n];
			all.Remove(all[n]);
		}
		all.Clear();

		// Cards 0 to 4 are community and 13 and 14 the player's; battlem 4 and 5 repeat cards 12
		// and 11, so the two-player seats show the same cards that HekKombines scores as the
		// opponent's battlem 0 and 1.
		mym[0] = setm[14];
		mym[1] = setm[13];
		battlem[0] = setm[12];
		battlem[1] = setm[11];
		battlem[2] = setm[10];
		battlem[3] = setm[9];
		battlem[4] = setm[12];
		battlem[5] = setm[11];

		//раздали назад
		for (int i = 0; i < 5; i++) {
			// Community slots show the back until Show flips them; hole and opponent slots get
			// their faces now but stay disabled until Update deals them.
			sets[i].sprite = bak;
			sets[i].enabled = false;
		}
		for (int i = 0; i < 6; i++) {
			battles[i].sprite = battlem[i].sprite;
			battles[i].enabled = false;
		}
		for (int i = 0; i < 2; i++) {
			mys[i].sprite = mym[i].sprite;
			mys[i].enabled = false;
		}

		//разложили карты в раздачу
		for (int i = 0; i < 5; i++) {
			set[i] = setm[i];
		}

		if (threePlayers) {
			battles [5].enabled = false;
			battles [4].enabled = false;
		} else {
			battles [0].enabled = false;
			battles [1].enabled = false;
			battles [2].enabled = false;
			battles [3].enabled = false;
		}

		// Resetting razKurr and a 0.2 s razKarts delay restarts the dealing sequence in Update.
		gameStart = false;
		razKurr = 1;
		show = 0;
		razKarts = 0.2f;
	}

	/// <summary>
	/// The first call jumps show from 0 to 3 for the flop, and each later call adds one card. Each
	/// new card slides in from x = 0 and calls BattleAuKart when its move ends, and hekTimer asks
	/// Update to evaluate once the moves finish.
	/// </summary>
	void Show(){
		if (show == 0) {
			show = 3;
		} else {
			show++;
		}
		if (show > 5) {
			return;
		}
		for (int i = 0; i < show && i < sets.Length; i++) {
			if (!sets[i].enabled) {
				sets[i].sprite = setm[i].sprite;
				Vector3 pos = sets[i].transform.position;
				sets[i].transform.position = new Vector3(0f, pos.y);
				sets[i].gameObject.AddComponent<SmoothTranslate>().toPos = pos;
				sets[i].gameObject.GetComponent<SmoothTranslate>().speet = 10f;
				sets[i].GetComponent<SmoothTranslate>().kallBak = gameObject;
				sets[i].GetComponent<SmoothTranslate>().kallBakStr = "BattleAuKart";
				sets[i].enabled = true;
			}
		}
		hekTimer = true;
	}

	/// <summary>
	/// Effect objects spawned by InstEffet, destroyed before each new set of highlights.
	/// </summary>
	private List<GameObject> wins = new List<GameObject>();
	/// <summary>
	/// Scores the revealed community cards plus both hole cards and treats the last entry from
	/// Mast.combination as the one to show.
	/// </summary>
	void HekKombines(){
		List<Mast> shows = new List<Mast>();
		for (int i = 0; i < show && i < sets.Length; i++) {
			shows.Add(set[i]);
		}
		shows.AddRange(mym);
		Combination[] coms = Mast.combination(shows.ToArray(),true);
		Combination full = Combination.highHand;
		bool isHighcard = false;
		Mast[] onKnov = null;
		// When the combination kind is unchanged, a different top card (one pair staying one pair,
		// say) still forces the highlights to be redrawn.
		if (coms.Length > 0 && coms[coms.Length - 1] == olt) { 
			onKnov = Mast.getByCombination(coms[coms.Length - 1],shows.ToArray(),true);
			isHighcard = onKnov[onKnov.Length - 1] == oltHighCard;
			oltHighCard = onKnov[onKnov.Length - 1];
		}
		if (coms.Length > 0) {
			if (coms [coms.Length - 1] != olt || !isHighcard) {
				for (int i = wins.Count - 1; i >= 0; i--) {
					Destroy (wins [i]);
					wins.RemoveAt (i);
				}
				olt = coms[coms.Length - 1];
				full = olt;
				kombLab.SetActive(true);
				var lab = kombLab.GetComponent<UnityEngine.UI.Text>();
				// A won or lost text already in the label is kept rather than overwritten with the
				// combination name.
				if (!lab.text.ToLower ().StartsWith (Main.myLanguage.won.ToLower ()) && !lab.text.ToLower ().StartsWith (Main.myLanguage.lost.ToLower ())) {
					lab.text = Mast.CombinationToString (coms [coms.Length - 1]);
				}
				//инстантиим эффекты
				onKnov = Mast.getByCombination(full,shows.ToArray(),true);
				// Only the five community and two hole slots are checked, and each matching card
				// gets one effect.
				for (int i = 0; i < 5; i++) {
					for (int j = 0; j < onKnov.Length; j++) {
						if (setm [i] == onKnov [j]) {
							InstEffet (sets [i].transform);
							break;
						}
					}
				}
				for (int i = 0; i < 2; i++) {
					for (int j = 0; j < onKnov.Length; j++) {
						if (mym [i] == onKnov [j]) {
							InstEffet (mys [i].transform);
							break;
						}
					}
				}
			}
		}

		// Final street: both seven-card hands are built and compared; getWinner 1 means the player
		// won, 2 the opponent, and any other value is handled as a draw.
		if (show == 5) {
			AchivmentsController.playedHands++;
			kombLab.SetActive(true);
			BattlePlayer me = new BattlePlayer();
			me.h1 = mym[0];
			me.h2 = mym[1];
			for (int i = 0; i < 5; i++) {
				if(i < set.Length){
					me.masts.Add(set[i]);
				}
			}
			me.masts.AddRange(mym);
			
			BattlePlayer p1 = new BattlePlayer();
			
			p1.h1 = battlem[0];
			p1.h2 = battlem[1];
			for (int i = 0; i < 5; i++) {
				if(i < set.Length){
					p1.masts.Add(set[i]);
				}
			}
			p1.masts.Add(battlem[0]);
			p1.masts.Add(battlem[1]);
			
			if(threePlayers){
				
			}else{
				var winner = BattlePlayer.getWinner(me,p1);
				if(winner == 1){
					AchivmentsController.handsWons++;
					olt = me.getCombination();
					//инстантим эфект на самую высокую карту
					if(me.isWinByHigh() || olt == Combination.highHand){
						for (int i = wins.Count - 1; i >= 0; i--) {
							Destroy (wins [i]);
							wins.RemoveAt (i);
						}
						Mast ov = me.getHighMast();
						if (me.getHigh () == p1.getHigh ()) {
							ov = me.getHighMast2 ();
						}
						for (int i = 0; i < mys.Length; i++) {
							if(ov == mym[i]){
								InstEffet(mys[i].transform);
							}
						}
						kombLab.GetComponent<UnityEngine.UI.Text>().text = Main.myLanguage.won;
					}
					
					// Wins and draws both go through wintimer; isdraw -1 marks a win.
					wintimer = 2f;
					isdraw = -1;
				}else if(winner == 2){
					for (int i = wins.Count - 1; i >= 0; i--) {
						Destroy (wins [i]);
						wins.RemoveAt (i);
					}
					
					losttimer = 2f;
					winFirst.SetActive(true);
					
					if(p1.isWinByHigh() || p1.getCombination() == Combination.highHand){
						//инстантим эфект на самую высокую карту
						Mast pv = p1.getHighMast();
						if (p1.getHigh () == me.getHigh ()) {
							pv = p1.getHighMast2 ();
						}
						for (int i = 0; i < 2; i++) {
							if(pv == battlem[i]){
								InstEffet(battles[4 + i].transform);
							}
						}
						kombLab.GetComponent<UnityEngine.UI.Text>().text = Main.myLanguage.youLost;
					}else{
						// Otherwise the opponent's combination is highlighted on the community
						// slots and on seats 4 and 5.
						var p1onnov = Mast.getByCombination(p1.getCombination(),p1.masts.ToArray(),true);
						//инстантим эфекты комбинации на сопернике
						
						for (int i = 0; i < 5; i++) {
							for (int j = 0; p1onnov != null && j < p1onnov.Length; j++) {
								if(setm[i] == p1onnov[j]){
									InstEffet(sets[i].transform);
									break;
								}
							}
						}
						for (int i = 4; i <= 5; i++) {
							for (int j = 0; p1onnov != null && j < p1onnov.Length; j++) {
								if(battlem[i] == p1onnov[j]){
									InstEffet(battles[i].transform);
									break;
								}
							}
						}
						string pc = " : " + Mast.CombinationToString(p1.getCombination());
						if (p1.isWinByHigh ()) {
							pc = string.Empty;
						}

						kombLab.GetComponent<UnityEngine.UI.Text>().text = Main.myLanguage.youLost + pc;
					}
					
					isdraw = -1;
				}else{
					// A draw keeps getWinner's value so the payout can tell its cases apart.
					isdraw = winner;
					wintimer = 2f;
					kombLab.GetComponent<UnityEngine.UI.Text>().text = Main.myLanguage.draw;
				}
			}
			AchivmentsController.main.Updates(me.getCombinations());
		}
	}

	/// <summary>
	/// Moves the buy-in control back out of the results panel, keeping its world position, then
	/// re-anchors it bottom-centre at a fixed offset.
	/// </summary>
	void KloseBattleResults(){
		resultsBuyin.transform.SetParent (resultsUI.transform.parent, true);
		resultsUI.SetActive (false);

		resultsBuyin.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (180f, 47.95f);
		resultsBuyin.GetComponent<RectTransform> ().anchorMax = new Vector2 (0.5f, 0f);
		resultsBuyin.GetComponent<RectTransform> ().anchorMin = new Vector2 (0.5f, 0f);
	}

	/// <summary>
	/// Spawns winPrefab half a unit along -Z from the card and copies the card's scale, or its
	/// parent's when the card's is one. It then parents the effect to the card and gives each
	/// direct child that same local scale.
	/// </summary>
	private void InstEffet(Transform tr){
		GameObject o = Instantiate (winPrefab,tr.position - Vector3.forward * 0.5f,tr.rotation) as GameObject;
		wins.Add (o);
		Vector3 s = tr.localScale;
		if(s == Vector3.one && tr.parent != null){
			s = tr.parent.localScale;
		}
		o.transform.localScale = s;
		o.transform.SetParent(tr,true);
		foreach (Transform t in o.transform) {
			t.localScale = o.transform.localScale;
		}
	}

	/// <summary>
	/// Countdowns in seconds: wintimer and losttimer delay the result panels, and razKarts spaces
	/// out the hole-card deals.
	/// </summary>
	private float wintimer = 0,losttimer = 0,razKarts = 0;
	private int isdraw = -1;

	void Update() {
		if (razKarts > 0f) {
			razKarts -= Time.deltaTime;
			// Deals hole cards alternately, with razKurr 1 to 4 giving mys 0, battles 4, mys 1 and
			// battles 5, each sliding from x = 0, z = 0 half a second apart. The fourth starts
			// gameStart; in three-player mode the countdown simply runs out.
			if (razKarts <= 0f && !threePlayers) {
				Transform t = null;
				if (razKurr % 2 == 0) {
					if (razKurr == 2) {
						t = battles [4].transform;
					} else {
						t = battles [5].transform;
					}
				} else {
					if (razKurr == 1) {
						t = mys [0].transform;
					} else {
						t = mys [1].transform;
					}
				}
				t.GetComponent<SpriteRenderer> ().enabled = true;
				Vector3 pos = t.position;
				Quaternion rot = t.rotation;
				t.position = Vector3.up * pos.y;
				t.gameObject.AddComponent<SmoothTranslate> ().toPos = pos;
				t.GetComponent<SmoothTranslate> ().toRot = rot;
				t.GetComponent<SmoothTranslate> ().speet = 10f;
				t.GetComponent<SmoothTranslate> ().kallBak = gameObject;
				t.GetComponent<SmoothTranslate>().kallBakStr = "BattleAuKart";
				razKarts = 0.5f;
				if (razKurr == 4) {
					gameStart = true;
					razKarts = 0f;
				}
				razKurr++;
			}
		}

		// Evaluation waits until SmoothTranslate.length is zero or less, so combinations are
		// scored after the cards stop moving.
		if (hekTimer && SmoothTranslate.length <= 0) {
			hekTimer = false;
			HekKombines ();
		}
		
		if (gameStart) {
			if (show < 5) {
				// The reveal countdown pauses while an evaluation is pending, and each reveal then
				// waits one more second.
				if (wait > 0f && !hekTimer) {
					wait -= Time.deltaTime;
					if (wait <= 0f) {
						Show ();
						wait = 1f;
					}
				}
			}
		}

		if (wintimer > 0) {
			wintimer -= Time.deltaTime;
			if(wintimer <= 0f){
				resultsUI.SetActive(true);
				winUI.SetActive(true);

				if(isdraw != -1){
					resultsWonLab.GetComponent<UnityEngine.UI.Text>().text = Main.myLanguage.draw;
				}else{
					resultsWonLab.GetComponent<UnityEngine.UI.Text>().text = Main.myLanguage.won;
				}

				// With two players, isdraw 0 returns the stake and anything else pays twice the
				// stake times GetBattlePersents(olt): a stake of 100 and a multiplier of 1.5 give
				// 300. With three players the payout is the stake, 1.5 times it, or three times
				// it.
				long tm = 0;
				if(threePlayers){
					if(isdraw >= 0){
						if(isdraw == 0){
							tm = Main.money;
						}else{
							tm = (long)(Main.money * 1.5);
						}
					}else{
						tm = Main.money * 3;
					}
				}else{
					if(isdraw == 0){
						main.GetComponent<AudioSource>().PlayOneShot(main.loseAu);
						tm = Main.money;
					}else{
						main.GetComponent<AudioSource>().PlayOneShot(main.winAu);
						tm = (long)((double)(Main.money * 2) * Main.Bet.GetBattlePersents(olt));
						// The bonus text appears only for combinations above one pair.
						if(olt > Combination.onePair){
							winCombinationUI.GetComponent<UnityEngine.UI.Text>().text = Mast.CombinationToString(olt) + " " + Main.myLanguage.bonus + " x" + Main.Bet.GetBattlePersents(olt);
						}
					}
				}
				if (resultsWonLab.GetComponent<UnityEngine.UI.Text> ().text == Main.myLanguage.draw) {
					resultsWonLab.GetComponent<UnityEngine.UI.Text> ().color = Color.yellow;
					resultsMoneyLab.GetComponent<UnityEngine.UI.Text> ().color = Color.yellow;
				}

				resultsMoneyLab.GetComponent<UnityEngine.UI.Text>().text = Main.moneyStr(tm);
				Main.money = tm;
				main.totalMoneyTex.text = Main.moneyStr(Main.money + Main.totalMoney);
			}
		}
		if (losttimer > 0) {
			losttimer -= Time.deltaTime;
			if(losttimer <= 0f){
				main.GetComponent<AudioSource>().PlayOneShot(main.loseAu);
				resultsMoneyLab.GetComponent<UnityEngine.UI.Text>().text = Main.moneyStr(Main.money);
				// The stake was already taken in StartBattle, so a loss shows the amount and
				// zeroes Main.money.
				Main.money = 0;
				resultsWonLab.GetComponent<UnityEngine.UI.Text> ().text = Main.myLanguage.lost;
				resultsWonLab.GetComponent<UnityEngine.UI.Text> ().color = Color.red;
				resultsMoneyLab.GetComponent<UnityEngine.UI.Text> ().color = Color.red;
				resultsUI.SetActive(true);
				lostUI.SetActive(true);
				main.totalMoneyTex.text = Main.moneyStr(Main.money + Main.totalMoney);
			}
		}
	}
	
	/// <summary>
	/// Returns the higher rank of the two cards, m2's on a tie.
	/// </summary>
	private MastNum getHigh(Mast m1,Mast m2){
		if (m1.mastNum > m2.mastNum)
			return m1.mastNum;
		return m2.mastNum;
	}
	
	/// <summary>
	/// hekTimer marks a pending evaluation, wait holds the seconds until the next reveal, and
	/// razKurr is the next hole card Update deals.
	/// </summary>
	private bool hekTimer = false;
	private float wait = 1f;
	private int razKurr = 1;

	/// <summary>
	/// Animation-end callback named in SmoothTranslate.kallBakStr; plays main.openkart.
	/// </summary>
	void BattleAuKart(){
		GetComponent<AudioSource> ().PlayOneShot (main.openkart);
	}
}
