/*
 * Ranks one player's cards in masts against other players, using the two Mast references h1 and h2
 * as the cards a combination must involve. getCombination asks Mast for the combinations in all
 * cards and returns the last one, in list order, whose cards include h1 or h2. getHigh and
 * getHigh2 decide which of h1 and h2 breaks a tie. The static getWinner overloads compare
 * Combination values first and then those ranks, and the two-player one may overwrite h1 or h2.
 * Nothing is cached, so each call recomputes from masts.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattlePlayer {
	/// <summary>
	/// sortMasts and getBests reorder and trim this list in place, so anyone holding a reference to
	/// it sees the change.
	/// </summary>
	public List<Mast> masts = new List<Mast>();

	public Mast h1;
	public Mast h2;

	public BattlePlayer()
	{

	}

	public List<Mast> sortMasts()
	{
		masts.Sort(delegate(Mast x, Mast y) {
			return x.mastNum.CompareTo(y.mastNum);
		});
		return masts;
	}

	public static void sortMasts(List<Mast> lst)
	{
		lst.Sort(delegate(Mast x, Mast y) {
			return x.mastNum.CompareTo(y.mastNum);
		});
	}

	/// <summary>
	/// For a high hand, or when isWinByHigh holds, this is the higher rank of h1 and h2. Otherwise
	/// a card among the combination's cards beats one outside them, and if both or neither are
	/// inside, the higher rank is used. Example: if getByCombination returns two nines including h1
	/// = 9, and h2 = K is outside them, the result is 9.
	/// </summary>
	public MastNum getHigh()
	{
		if(isWinByHigh() || getCombination() == Combination.highHand)
		{
			if(h1.mastNum > h2.mastNum)
				return h1.mastNum;
			else
				return h2.mastNum;
		}
		List<Mast> lst = new List<Mast>(Mast.getByCombination(getCombination(),masts.ToArray(),true));
		if(lst.Contains(h1) && !lst.Contains(h2))
			return h1.mastNum;
		if(lst.Contains(h2) && !lst.Contains(h1))
			return h2.mastNum;
		if(h1.mastNum > h2.mastNum)
			return h1.mastNum;
		else
			return h2.mastNum;
	}

	/// <summary>
	/// Rank of whichever card getHigh did not pick; when both cards share a rank, both methods give
	/// the same number.
	/// </summary>
	public MastNum getHigh2()
	{
		if(getHigh() == h1.mastNum)
			return h2.mastNum;
		return h1.mastNum;
	}

	/// <summary>
	/// Same choice as getHigh but returns the Mast itself, so the two methods must change together.
	/// </summary>
	public Mast getHighMast()
	{
		if(isWinByHigh() || getCombination() == Combination.highHand)
		{
			if(h1.mastNum > h2.mastNum)
				return h1;
			else
				return h2;
		}
		List<Mast> lst = new List<Mast>(Mast.getByCombination(getCombination(),masts.ToArray(),true));
		if(lst.Contains(h1) && !lst.Contains(h2))
			return h1;
		if(lst.Contains(h2) && !lst.Contains(h1))
			return h2;
		if(h1.mastNum > h2.mastNum)
			return h1;
		else
			return h2;
	}

	public Mast getHighMast2()
	{
		if(getHighMast() == h1)
			return h2;
		return h1;
	}

	/// <summary>
	/// Keeps the five lowest cards after an ascending sort and removes the rest.
	/// </summary>
	public void getBests()
	{
		// h1 and h2 may still reference a removed card, which getCombination then no longer finds
		// in masts.
		if(masts.Count <= 5)
			return;
		sortMasts();
		masts.RemoveRange(5,masts.Count - 5);
	}

	public Combination getCombination()
	{
		Combination[] combins = Mast.combination(masts.ToArray(),true);
		if(combins.Length > 0)
		{
			// Walks from the end and returns the first combination whose cards contain h1 or h2 by
			// ==; an empty result or no match gives highHand.
			for(int i = combins.Length -1 ;i>= 0;i--)
			{
				Mast[] bests = Mast.getByCombination(combins[i],masts.ToArray(),true);
				foreach(Mast m in bests)
				{
					if(m == h1 || m == h2)
					{
						return combins[i];
					}
				}
			}
		}
		return Combination.highHand;
	}

	public Combination[] getCombinations()
	{
		List<Combination> combins = new List<Combination>(Mast.combination(masts.ToArray(),true));
		if(combins.Count > 0)
		{
			// Same test as getCombination but keeps every passing entry in its order; walking
			// backwards lets RemoveAt(i) skip nothing.
			for(int i = combins.Count -1 ;i>= 0;i--)
			{
				Mast[] bests = Mast.getByCombination(combins[i],masts.ToArray(),true);
				bool usesHole = false;
				foreach(Mast m in bests)
				{
					if(m == h1 || m == h2)
					{
						usesHole=  true;
					}
				}
				if(!usesHole)
					combins.RemoveAt(i);
			}
		}
		return combins.ToArray();
	}

	public bool isWinByHigh()
	{
		// Works on a copy, so masts is untouched. The result is true when the last combination of
		// the cards other than h1 and h2 equals getCombination, and getHigh then falls back to the
		// plain higher rank.
		List<Mast> lst = new List<Mast>(masts);
		lst.Remove(h1);
		lst.Remove(h2);
		Combination[] boardCombins = Mast.combination(lst.ToArray(),true);
		if(boardCombins.Length > 0 && boardCombins[boardCombins.Length -1] == getCombination()){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns 1 or 2 for the winner and 0 for a tie.
	/// </summary>
	public static int getWinner(BattlePlayer pl1,BattlePlayer pl2)
	{
		Debug.Log(pl1.getCombination()+", "+pl2.getCombination());
		if(pl1.getCombination() > pl2.getCombination())
		{
			return 1;
		}
		else if(pl2.getCombination() > pl1.getCombination())
		{
			return 2;
		}
		else
		{
			// For a shared combination other than highHand, the highest rank among each side's
			// combination cards decides; it sits last after the ascending sort. Equal top ranks or
			// an empty list fall through.
			if(pl1.getCombination() != Combination.highHand)
			{
				List<Mast> m1 = new List<Mast>(Mast.getByCombination(pl1.getCombination(),pl1.masts.ToArray(),true));
				List<Mast> m2 = new List<Mast>(Mast.getByCombination(pl2.getCombination(),pl2.masts.ToArray(),true));
				sortMasts(m1);
				sortMasts(m2);
				if(m1.Count > 0 && m2.Count > 0)
				{
					if(m1[m1.Count - 1 ].mastNum > m2[m2.Count - 1 ].mastNum)
					{
						return 1;
					}
					else if(m1[m1.Count - 1 ].mastNum < m2[m2.Count - 1 ].mastNum)
					{
						return 2;
					}
				}
			}
			// Drops each player's two lowest cards, so seven cards leave five. List.Sort is
			// unstable, so when the lowest ranks tie, which card goes is not fixed. Fewer than two
			// cards makes RemoveAt throw.
			List<Mast> lst = new List<Mast>(pl1.masts.ToArray());
			List<Mast> lst2 = new List<Mast>(pl2.masts.ToArray());

			lst.Remove(pl1.h1);lst.Remove(pl1.h2);
			sortMasts(lst);
			lst.Add(pl1.h1);lst.Add(pl1.h2);
			sortMasts(lst);
			lst.RemoveAt(0);
			lst.RemoveAt(0);

			lst2.Remove(pl2.h1);lst2.Remove(pl2.h2);
			sortMasts(lst2);
			lst2.Add(pl2.h1);lst2.Add(pl2.h2);
			sortMasts(lst2);
			lst2.RemoveAt(0);
			lst2.RemoveAt(0);

			bool h1_in_set_1 = lst.Contains(pl1.h1);
			bool h2_in_set_1 = lst.Contains(pl1.h2);
			bool h1_in_set_2 = lst2.Contains(pl2.h1);
			bool h2_in_set_2 = lst2.Contains(pl2.h2);

			bool h_in_set1_diff = (h1_in_set_1 != h2_in_set_1);
			bool h_in_set2_diff = (h1_in_set_2 != h2_in_set_2);

			bool not_in_1 = (h1_in_set_1 == h2_in_set_1 && !h1_in_set_1);
			bool not_in_2 = (h1_in_set_2 == h2_in_set_2 && !h1_in_set_2);

			// If exactly one of h1 and h2 survived, both fields are set to that card. This lasts
			// after return, so later getHigh and getHigh2 calls give its rank twice.
			if(h_in_set1_diff )
			{
				if(h1_in_set_1)
				   pl1.h2 = pl1.h1;
				else
					pl1.h1 = pl1.h2;
			}
			if(h_in_set2_diff)
			{
				if(h1_in_set_2)
					pl2.h2 = pl2.h1;
				else
					pl2.h1 = pl2.h2;
			}

			// A player keeping neither h1 nor h2 loses to one keeping at least one; if both keep
			// neither, it is a tie.
			if(not_in_1 && !not_in_2)
			{
				return 2;
			}
			else if(!not_in_1 && not_in_2)
			{
				return 1;
			}
			else
			{
				if(not_in_1 && not_in_2)
				{
					return 0;
				}
			}

			if(pl1.getHigh() > pl2.getHigh())
			{
				return 1;
			}
			else if(pl1.getHigh() < pl2.getHigh())
			{
				return 2;
			}
			else
			{
				if(pl1.getHigh2() > pl2.getHigh2())
				{
					return 1;
				}
				else if(pl2.getHigh2() > pl1.getHigh2())
				{
					return 2;
				}
				else
				{
					return 0;
				}
			}
		}
	}

	/// <summary>
	/// Returns 1, 2 or 3 for a sole winner, 12, 23 or 13 for two tied players, and 0 for a
	/// three-way tie. Equal combinations go straight to getHigh and getHigh2, with no card dropping
	/// and no change to h1 or h2.
	/// </summary>
	public static int getWinner(BattlePlayer pl1,BattlePlayer pl2, BattlePlayer pl3){
		if(pl1.getCombination() > pl2.getCombination() && pl1.getCombination() > pl3.getCombination())
		{
			return 1;
		}
		else if(pl2.getCombination() > pl1.getCombination() && pl2.getCombination() > pl3.getCombination())
		{
			return 2;
		}
		else if(pl3.getCombination() > pl1.getCombination() && pl3.getCombination() > pl2.getCombination())
		{
			return 3;
		}
		else{
			// At most one of the four blocks below runs, since their conditions exclude each
			// other. Example: pl1 and pl2 share a combination above pl3's, with equal getHigh and
			// getHigh2, giving 12.
			int returnable = 0;
			if(pl2.getCombination() == pl1.getCombination() && pl2.getCombination() > pl3.getCombination())
			{
				if(pl1.getHigh() > pl2.getHigh())
				{
					returnable = 1;
				}
				else if(pl1.getHigh() < pl2.getHigh())
				{
					returnable = 2;
				}
				else
				{
					if(pl1.getHigh2() > pl2.getHigh2())
					{
						returnable = 1;
					}
					else if(pl1.getHigh2() < pl2.getHigh2())
					{
						returnable = 2;
					}
					else{
						returnable = 12;
					}
				}
			}
			if(pl2.getCombination() == pl3.getCombination() && pl2.getCombination() > pl1.getCombination())
			{
				if(pl2.getHigh() > pl3.getHigh())
				{
					returnable = 2;
				}
				else if(pl2.getHigh() < pl3.getHigh())
				{
					returnable = 3;
				}
				else
				{
					if(pl2.getHigh2() > pl3.getHigh2())
					{
						returnable = 2;
					}
					else if(pl2.getHigh2() < pl3.getHigh2())
					{
						returnable = 3;
					}
					else{
						returnable = 23;
					}
				}
			}
			if(pl3.getCombination() == pl1.getCombination() && pl3.getCombination() > pl2.getCombination())
			{
				if(pl1.getHigh() > pl3.getHigh())
				{
					returnable = 1;
				}
				else if(pl1.getHigh() < pl3.getHigh())
				{
					returnable = 3;
				}
				else
				{
					if(pl1.getHigh2() > pl3.getHigh2())
					{
						returnable = 1;
					}
					else if(pl1.getHigh2() < pl3.getHigh2())
					{
						returnable = 3;
					}
					else{
						returnable = 13;
					}
				}
			}
			// When all three tie on combination, a sole top getHigh wins and two tied at the top
			// go to getHigh2. The next block takes over when all three getHigh values match.
			if(pl3.getCombination() == pl1.getCombination() && pl2.getCombination() == pl1.getCombination())
			{
				if(pl1.getHigh() > pl2.getHigh() && pl1.getHigh() > pl3.getHigh()){
					returnable = 1;
				}
				else if(pl2.getHigh() > pl1.getHigh() && pl2.getHigh() > pl3.getHigh()){
					returnable = 2;
				}
				else if(pl3.getHigh() > pl1.getHigh() && pl3.getHigh() > pl2.getHigh()){
					returnable = 3;
				}
				else if(pl2.getHigh() == pl1.getHigh() && pl2.getHigh() > pl3.getHigh())
				{
					if(pl1.getHigh2() > pl2.getHigh2())
					{
						returnable = 1;
					}
					else if(pl1.getHigh2() < pl2.getHigh2())
					{
						returnable = 2;
					}
					else
					{
						returnable = 12;
					}
				}
				else if(pl2.getHigh() == pl3.getHigh() && pl2.getHigh() > pl1.getHigh())
				{
					if(pl2.getHigh2() > pl3.getHigh2())
					{
						returnable = 2;
					}
					else if(pl2.getHigh2() < pl3.getHigh2())
					{
						returnable = 3;
					}
					else
					{
						returnable = 23;
					}
				}
				else if(pl3.getHigh() == pl1.getHigh() && pl3.getHigh() > pl2.getHigh())
				{
					if(pl1.getHigh2() > pl3.getHigh2())
					{
						returnable = 1;
					}
					else if(pl1.getHigh2() < pl3.getHigh2())
					{
						returnable = 3;
					}
					else
					{
						returnable = 13;
					}
				}
				if(pl3.getHigh() == pl1.getHigh() && pl2.getHigh() == pl1.getHigh())
				{
					if(pl1.getHigh2() > pl2.getHigh2() && pl1.getHigh2() > pl3.getHigh2()){
						returnable = 1;
					}
					else if(pl2.getHigh2() > pl1.getHigh2() && pl2.getHigh2() > pl3.getHigh2()){
						returnable = 2;
					}
					else if(pl3.getHigh2() > pl1.getHigh2() && pl3.getHigh2() > pl2.getHigh2()){
						returnable = 3;
					}
					else if(pl2.getHigh2() == pl1.getHigh2() && pl2.getHigh2() > pl3.getHigh2())
					{
						returnable = 12;
					}
					else if(pl2.getHigh2() == pl3.getHigh2() && pl2.getHigh2() > pl1.getHigh2())
					{
						returnable = 23;
					}
					else if(pl3.getHigh2() == pl1.getHigh2() && pl3.getHigh2() > pl2.getHigh2())
					{
						returnable = 13;
					}
					else{
						returnable = 0;
					}
				}
			}

			return returnable;
		}
	}

}
