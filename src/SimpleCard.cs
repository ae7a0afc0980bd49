/*
 * A serializable value pair of rank and suit, built either from ints or from a two-character
 * symbol string through BaseCard lookups. parser turns a comma-separated string into a list, and
 * toCacheString rebuilds the symbol form from BaseCard's symbol tables.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using SouthernPoker;

[Serializable]
public struct SimpleCard
{
	[SerializeField]
	private int rank;
	[SerializeField]
	private int suit;
	
	
	public SimpleCard (string str)
	{
		// Only the first two characters are read, so the string needs at least two.
		rank = BaseCard.GetRankBySymbol (str [0].ToString ().Trim ());
		suit = BaseCard.GetSuitBySymbol (str [1].ToString ().Trim ());
	}

	public SimpleCard (int rank, int suit)
	{
		this.suit = suit;
		this.rank = rank;
	}

	public static List<SimpleCard> parser (string str)
	{
		List<SimpleCard> list = new List<SimpleCard> ();
		// Null or empty input gives an empty list; every comma-separated piece is trimmed and
		// handed to the string constructor, so each needs two characters.
		if (string.IsNullOrEmpty (str)) {
			return list;
		}
		string[] temp = str.Split (new char[]{','});
		for (int i = 0; i < temp.Length; i++) {
			list.Add (new SimpleCard (temp [i].Trim ()));
		}
		return list;
	}
	public string toCacheString(){
		// The stored rank and suit index BaseCard.RANK_SYMBOLS and SUIT_SYMBOLS directly.
		return BaseCard.RANK_SYMBOLS [rank] + string.Empty + BaseCard.SUIT_SYMBOLS [suit];
	}
	
	public int getSuit ()
	{
		return suit;
	}

	public int getRank ()
	{
		return rank;
	}
	
}
