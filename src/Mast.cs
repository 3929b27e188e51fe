using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public enum MastType { hearts, diamonds, spades, clubs }

public enum MastNum { _2, _3, _4, _5, _6, _7, _8, _9, _10, J, Q, K, A }

/// <summary>
/// Poker hands, weakest first, so they compare with &lt; and &gt;.
/// </summary>
public enum Combination { nothing, highHand = nothing, onePair, twoPairs, threeOfKind, straight, flush, fullHouse, fourOfKind, straightFlush, royalFlush }

/// <summary>
/// One playing card. Cards are compared by reference.
/// </summary>
public class Mast {
	public MastType mastType;
	public MastNum mastNum;
	public Sprite sprite;

	/// <summary>
	/// Every combination some of the cards form, each once, weakest first; empty when there is none.
	/// Without anyPair a one pair counts only from jacks up (jacks or better).
	/// </summary>
	public static Combination[] combination(Mast[] cards, bool anyPair = false)
	{
		List<Combination> found = new List<Combination>();
		for(Combination c = Combination.onePair; c <= Combination.royalFlush; c++)
		{
			if(getByCombination(c, cards, anyPair).Length > 0)
				found.Add(c);
		}
		return found.ToArray();
	}

	/// <summary>
	/// The cards of the best instance of c, lowest rank first (an ace-low straight starts with the
	/// ace); empty when the cards do not hold c.
	/// </summary>
	public static Mast[] getByCombination(Combination c, Mast[] cards, bool anyPair = false)
	{
		List<Mast>[] ranks = byRank(cards);
		List<Mast> res = new List<Mast>();
		int high;
		switch(c)
		{
		case Combination.onePair:
			high = highestRank(ranks, 2, -1);
			if(high >= 0 && (anyPair || high >= (int)MastNum.J))
				res.AddRange(ranks[high].Take(2));
			break;
		case Combination.twoPairs:
		case Combination.fullHouse:
			int size = c == Combination.fullHouse ? 3 : 2;
			high = highestRank(ranks, size, -1);
			int low = highestRank(ranks, 2, high);
			if(high >= 0 && low >= 0)
			{
				res.AddRange(ranks[high].Take(size));
				res.AddRange(ranks[low].Take(2));
			}
			break;
		case Combination.threeOfKind:
		case Combination.fourOfKind:
			int n = c == Combination.fourOfKind ? 4 : 3;
			high = highestRank(ranks, n, -1);
			if(high >= 0)
				res.AddRange(ranks[high].Take(n));
			break;
		case Combination.straight:
			return straightIn(cards);
		case Combination.flush:
			foreach(MastType t in System.Enum.GetValues(typeof(MastType)))
			{
				List<Mast> suited = cards.Where(m => m.mastType == t).ToList();
				if(suited.Count >= 5)
					return suited.OrderBy(m => m.mastNum).Skip(suited.Count - 5).ToArray();
			}
			break;
		case Combination.straightFlush:
		case Combination.royalFlush:
			Mast[] best = new Mast[0];
			foreach(MastType t in System.Enum.GetValues(typeof(MastType)))
			{
				Mast[] s = straightIn(cards.Where(m => m.mastType == t));
				if(s.Length > 0 && (best.Length == 0 || s[4].mastNum > best[4].mastNum))
					best = s;
			}
			if(c == Combination.royalFlush && best.Length > 0 && best[4].mastNum != MastNum.A)
				best = new Mast[0];
			return best;
		}
		return res.OrderBy(m => m.mastNum).ToArray();
	}

	public static string CombinationToString(Combination c)
	{
		return names(c, Main.myLanguage)[0];
	}

	/// <summary>
	/// The combination whose long or short name in lang equals name, case ignored; nothing when none
	/// does.
	/// </summary>
	public static Combination parse(string name, LanguageKontrol lang)
	{
		for(Combination c = Combination.onePair; c <= Combination.royalFlush; c++)
		{
			foreach(string s in names(c, lang))
			{
				if(string.Equals(s, name, System.StringComparison.OrdinalIgnoreCase))
					return c;
			}
		}
		return Combination.nothing;
	}

	static string[] names(Combination c, LanguageKontrol lang)
	{
		switch(c)
		{
		case Combination.onePair: return new string[] { lang.onePair, lang.pair };
		case Combination.twoPairs: return new string[] { lang.twoPairs, lang.Pairs2 };
		case Combination.threeOfKind: return new string[] { lang.threeOfKind, lang.OfKind3 };
		case Combination.straight: return new string[] { lang.straight };
		case Combination.flush: return new string[] { lang.flush };
		case Combination.fullHouse: return new string[] { lang.fullHouse };
		case Combination.fourOfKind: return new string[] { lang.fourOfKind, lang.OfKind4 };
		case Combination.straightFlush: return new string[] { lang.straightFlush };
		case Combination.royalFlush: return new string[] { lang.royalFlush };
		default: return new string[] { lang.none };
		}
	}

	static List<Mast>[] byRank(IEnumerable<Mast> cards)
	{
		List<Mast>[] ranks = new List<Mast>[13];
		for(int i = 0; i < ranks.Length; i++)
			ranks[i] = new List<Mast>();
		foreach(Mast m in cards)
			ranks[(int)m.mastNum].Add(m);
		return ranks;
	}

	/// <summary>
	/// The highest rank held at least count times, other than except; -1 when there is none.
	/// </summary>
	static int highestRank(List<Mast>[] ranks, int count, int except)
	{
		for(int r = ranks.Length - 1; r >= 0; r--)
		{
			if(r != except && ranks[r].Count >= count)
				return r;
		}
		return -1;
	}

	/// <summary>
	/// The highest five ranks in a row, one card each, lowest first; the ace also counts below the two.
	/// </summary>
	static Mast[] straightIn(IEnumerable<Mast> cards)
	{
		List<Mast>[] ranks = byRank(cards);
		for(int top = (int)MastNum.A; top >= (int)MastNum._5; top--)
		{
			List<Mast> run = new List<Mast>();
			for(int r = top - 4; r <= top; r++)
			{
				List<Mast> held = ranks[r < 0 ? (int)MastNum.A : r];
				if(held.Count == 0)
					break;
				run.Add(held[0]);
			}
			if(run.Count == 5)
				return run.ToArray();
		}
		return new Mast[0];
	}
}
