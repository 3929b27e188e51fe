/*
 * Swaps English UI labels under canvas for the current language. In the editor, ticking
 * autoFindTexts makes the next Update scan all descendants of canvas and group each Text and
 * Dropdown under every MessageType whose English string it contains. In play mode the first Update
 * calls Reload, which sends each grouped label through translate once. Init must set main
 * beforehand, because Reload and translate both read main.name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class LangSetter : MonoBehaviour {

	[System.Serializable]
	public class Message{
		public MessageType type;
		public Text[] texts;
		public Dropdown[] dropDowns;
	}

	/// <summary>
	/// Default-constructed, so it holds the built-in English strings and the name that the
	/// same-language check compares against.
	/// </summary>
	LanguageKontrol english = new LanguageKontrol();

	public Message[] messages;
	public bool autoFindTexts;
	public Transform canvas;
	LanguageKontrol main;
	bool inited = false;

	public enum MessageType{
		take2Carts,
		takeMe2Carts,
		draw,
		balanseZeroAlert,
		tryAfter,
		minutes,
		rateGame,
		rate,
		betAllStreets,
		firstPurhase,
		makeBetOn,
		yourBets,
		worldChampOfPoker,
		goodLuck,
		beginner,
		amateur,
		semiProfi,
		proff,
		champOfCountry,
		getFreeStuff,
		freeSpins,
		pokerShark,
		risingStar,
		worldChamp,
		pokStar,
		pokLegend,
		gameLogs,
		youLost,
		noMoney,
		achievementUnlocked,
		achievements,
		playHands,
		bankRoll,
		handsWin,
		check,
		Pairs2,
		OfKind3,
		hitsOnTurn,
		hitsOnRiver,
		pokerSense,
		pokerBattle,
		OfKind4,
		jackOrBetter,
		watchFree,
		free,
		watch,
		none,
		ok,
		close,
		buyIn,
		bet,
		onePair,
		twoPairs,
		threeOfKind,
		fourOfKind,
		straight,
		royalFlush,
		flush,
		fullHouse,
		straightFlush,
		betOn,
		pair,
		play,
		allIn,
		won,
		lost,
		preflop,
		flop,
		turn,
		river,
		gameEnd,
		buy,
		sound,
		volume,
		on,
		off,
		language,
		progress,
		spins,
		spin,
		level,
		bonus
	}
	public void Init(){
		main = Main.myLanguage;
	}
	void  Update () 
	{
		if(Application.isEditor && autoFindTexts)
		{
			if(english == null) english = LanguageKontrol.english;
			fintTexts();
			// Cleared after one scan, so each tick of autoFindTexts scans only once.
			autoFindTexts = false;
		}
		if(Application.isPlaying && !inited)
		{
			Reload();
		} 
	}

	/// <summary>
	/// An exact match, ignoring case, returns the stored translation. Otherwise each English phrase
	/// found in the original string is replaced in the working copy in enum order, and the whole
	/// result comes back lowercased. Substring tests use the original text, so a short phrase such
	/// as "On" also matches inside "Won".
	/// </summary>
	public string translate(string str)
	{
        if (main.name == english.name)
        {
            return str;
        }
        string t = str;
		foreach(MessageType x in System.Enum.GetValues(typeof(MessageType)))
		{
            if (str.ToLower() == english.getByType( x ).ToLower())
            {
                return main.getByType(x);
            }
        }
        foreach (MessageType x in System.Enum.GetValues(typeof(MessageType)))
        {
            if (str.ToLower().Contains( english.getByType( x).ToLower()))
            {
                t = t.ToLower().Replace(english.getByType(x).ToLower(), main.getByType(x).ToLower());
            }
        }
        return t;
	}

	/// <summary>
	/// If the current language is English, this returns early and leaves the authored labels;
	/// otherwise each dropdown option is translated on its own.
	/// </summary>
	public void Reload()
	{
		fintTexts();
		if (main.name == english.name)
		{
			inited = true;
			return;
		}
		// A text or dropdown grouped under several types is translated on its first visit only.
		HashSet<Object> done = new HashSet<Object>();
		for(int i = 0 ; i < messages.Length ; i++)
		{
			if(messages[i] == null)
				continue;
			if(messages[i].texts != null)
			{
				for(int j = 0 ; j < messages[i].texts.Length;j++)
				{
					if(!done.Add(messages[i].texts[j]))
						continue;
					messages[i].texts[j].text = translate(messages[i].texts[j].text);
				}
			}
			if(messages[i].dropDowns != null)
			{
				for(int j = 0 ; j < messages[i].dropDowns.Length;j++)
				{
					if(!done.Add(messages[i].dropDowns[j]))
						continue;
					for(int k = 0 ; k < messages[i].dropDowns[j].options.Count;k++)
					{
						messages[i].dropDowns[j].options[k].text = translate(messages[i].dropDowns[j].options[k].text);
					}
				}
			}
		}
		inited = true;
	}

	/// <summary>
	/// Only runs while autoFindTexts is set. It builds a Message for each MessageType, empty ones
	/// included, and replaces messages wholesale, discarding any groups made by hand.
	/// </summary>
	void fintTexts()
	{
		if(autoFindTexts)
			{
				List<Message> msgs= new List<Message>();

				Transform[] arr = getAll(canvas);
				foreach(MessageType m in System.Enum.GetValues(typeof(MessageType)))
				{
					Message msg = new Message();
					msg.type = m;
					List<Text> texts = new List<Text>();
					List<Dropdown> dropDowns = new List<Dropdown>();
					foreach(Transform t in arr)
					{
						Dropdown drop = t.GetComponent<Dropdown>();
						if(drop != null)
						{
							foreach(Dropdown.OptionData d in drop.options)
							{
								if(d.text.ToLower().Contains(  english.getByType( m ).ToLower()) ||d.text.ToLower()== english.getByType( m ).ToLower())
								{
									dropDowns.Add(drop);
									break;
								}
							}
						}
						Text tt = t.GetComponent<Text>();
						if(tt == null) continue;
						if(tt.text.ToLower().Contains( english.getByType( m ).ToLower()) || tt.text.ToLower()== english.getByType( m ).ToLower())
						{
							texts.Add(tt);
						}
					}
					msg.texts = texts.ToArray();
					msg.dropDowns = dropDowns.ToArray();
					msgs.Add(msg);
				}
				messages =msgs.ToArray();
			}
	}

	/// <summary>
	/// Depth-first and excluding t: a canvas holding A (with child B) and C gives A, B, C.
	/// </summary>
	Transform[] getAll(Transform t)
	{
		List<Transform> trs = new List<Transform>();

		foreach(Transform tt in t)
		{
			trs.Add(tt);
			trs.AddRange(getAll(tt));
		}
		return trs.ToArray();
	}
}
