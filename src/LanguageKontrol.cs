/*
 * Stores every display string for one language in public fields named exactly like
 * LangSetter.MessageType members, with English defaults. getByType and setByType reach a field by
 * its enum name through reflection, and the string constructor fills fields from key=value text.
 * The static english property builds an English instance from englishtex on first use and caches
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanguageKontrol {

	/// <summary>
	/// Not a MessageType name, so parsing never changes it; LangSetter compares names to decide
	/// whether any translation is needed.
	/// </summary>
	public string name = "English";
	/// <summary>
	/// Must be assigned before english is first read: the property passes it to the parsing
	/// constructor, which throws on null. The built instance is cached, so later changes to this
	/// field are ignored.
	/// </summary>
	public static string englishtex;
	public string ok = "Deal";
	public string none = "none";
	public string draw = "draw";
	public string achievementUnlocked = "Achievement unlocked";
	public string makeBetOn = "Make bet on";
	public string rateGame = "Rate The Game";
	public string rate = "Rate";
	public string close = "Close";
	public string buyIn = "Buy In";
	public string youLost = "You Lost";
	public string noMoney = "You don't have enough money to make this bet!";
	public string betAllStreets = "Bet all streets";
	public string gameLogs = "Game Logs";
	public string take2Carts = "TAKE AWAY 2 CARDS";
	public string takeMe2Carts = "TAKE 2 CARDS";
	public string yourBets = "Your Bets";
	public string balanseZeroAlert = "We give you $1000, because your balance is close to zero.";
	public string playHands = "Play hands";
	public string bankRoll = "Bank roll";
	public string handsWin = "Hands Won";
	public string jackOrBetter = "(jack or better)";
	public string watchFree = "Watch viedo add and get chips";
	public string hitsOnTurn = "Hits On Turn";
	public string hitsOnRiver = "Hits On River";
	public string free = "Free";
	public string watch = "Watch";
	public string pokerSense = "Poker Sense";
	public string pokerBattle = "Poker Battle";
	public string check = "Check";
	public string bet = "Bet";
	public string onePair = "One Pair";
	public string twoPairs = "Two Pairs";
	public string threeOfKind = "Three of A Kind";
	public string fourOfKind = "Four of A Kind";
	public string pair = "Pair";
	public string tryAfter = "You lost money 5 times, get free chips after";
	public string minutes = "minutes";
	public string Pairs2 = "2 Pairs";
	public string OfKind3 = "3 of Kind";
	public string OfKind4 = "4 of Kind";
	public string straight = "Straight";
	public string flush = "Flush";
	public string achievements = "Achievements";
	public string fullHouse = "Full House";
	public string straightFlush = "Straight-flush";
	public string royalFlush = "Royal flush";
	public string betOn = "Bet on";
	public string play = "Play";
	public string allIn = "all In";
	public string won = "Won";
	public string lost = "Lost";
	public string preflop = "Preflop";
	public string flop = "Flop";
	public string turn = "Turn";
	public string river = "River";
	public string gameEnd = "End of game";
	public string firstPurhase = "+200 on first purchase";
	public string buy = "Buy";
	public string sound = "sound";
	public string volume = "Volume";
	public string on = "On";
	public string off = "Off";
	public string language = "Language";
	public string progress = "Progress";
	public string goodLuck = "Good luck";
	public string spins = "spins";
	public string spin = "Spin";
	public string worldChampOfPoker = "Become legend of poker";
	public string level = "Level";
	public string beginner = "Beginner";
	public string amateur = "Amateur";
	public string semiProfi = "Semi - Profi";
	public string proff = "Professional";
	public string champOfCountry = "Champion of the country";
	public string pokerShark = "Poker Shark";
	public string risingStar = "The Rising Star";
	public string worldChamp = "World champion";
	public string pokStar = "Poker Star";
	public string pokLegend = "Poker Legend";
	public string getFreeStuff = "Get free stuff";
	public string freeSpins = "watch viedo ads and get spins";
	public string bonus = "bonus";


	static LanguageKontrol eng;
	public static LanguageKontrol english{
		get{
			if(eng == null){
				eng = new LanguageKontrol(englishtex);
			}
			return eng;
		}
	}

	/// <summary>
	/// If a MessageType has no public string field of the same name, GetField returns null and this
	/// call throws, so the enum and the fields must be renamed together; setByType follows the same
	/// rule.
	/// </summary>
	public string getByType(LangSetter.MessageType type)
	{
		return (string) GetType().GetField(type.ToString()).GetValue(this);
	}
	void setByType(LangSetter.MessageType type,string str)
	{
		GetType().GetField(type.ToString()).SetValue(this,str);
	}

	public LanguageKontrol()
	{
		
	}
	/// <summary>
	/// Parses lines like ok=Deal; the key, trimmed, is matched to a MessageType without regard to
	/// case, and the value is everything after the first equals sign, trimmed. Lines without an
	/// equals sign or with an unknown key are logged and skipped, and fields not listed keep their
	/// English defaults.
	/// </summary>
	public LanguageKontrol(string str)
	{
		// Splits only on '\n'. The Trim calls remove a trailing '\r' from CRLF line ends, but a
		// blank line has no '=' and is logged as Error(1).
		string[] t = str.Split('\n');
		foreach(string x in t)
		{
			if(!x.Contains("="))
			{
				Debug.Log("Error(1): "+x);
				continue;
			}
			string[] te = new string[2];
			te[0] = x.Remove(x.IndexOf('=')).Trim();
			te[1] = x.Remove(0,x.IndexOf('=')+1);
			bool noError = false;
			// Example: the line "buyin = Buy In" gives the key "buyin", which equals "buyIn"
			// lowercased, so the buyIn field gets "Buy In". The loop does not stop at a match, and
			// a later duplicate key in the text overwrites an earlier one.
			foreach(LangSetter.MessageType type in System.Enum.GetValues(typeof(LangSetter.MessageType)))
			{
				if(type.ToString().ToLower() == te[0].ToLower())
				{
                    setByType(type, te[1].Trim()); 
					noError = true;
				}
			}
			if(!noError)
			{
				Debug.Log("Error(2): "+x);
			}
		}

	}
}
