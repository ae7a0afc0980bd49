/*
 * Keeps a fixed table of preset hands, parsed once from card strings by the static constructor,
 * and deals one at random: deal picks a preset and pulls each of its cards from the given deck,
 * keeping only the cards the deck returns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SouthernPoker;

public class BestCards {
	
	static List<List<SimpleCard>> cardListAll ;
	static int count;
	static System.Random random;
	
	/// <summary>
	/// Runs once before first use, so deal always finds the table and the random source ready.
	/// </summary>
	static BestCards() {
		cardListAll = new List<List<SimpleCard>>();
		random = new System.Random();
		
		cardListAll.Add(SimpleCard.parser("3s,3h,4c,4d,4h,4s,6s,6c"));
		cardListAll.Add(SimpleCard.parser("5c, 5h,5s,5d,6h,6s,7d,7s"));
		cardListAll.Add(SimpleCard.parser("5c,5s,6c,6s,7h,7s,8h,8s"));
		cardListAll.Add(SimpleCard.parser("8c, 8s,6c,6s,7h,7s,9c,9d"));
		cardListAll.Add(SimpleCard.parser("8c, 8s,9c,9s,7h,7s,Td,Th"));
		cardListAll.Add(SimpleCard.parser("8c, 8s,9c,9s,Th,Ts,Jd,Jc"));
		cardListAll.Add(SimpleCard.parser("Jc, Js,9c,9s,Th,Ts,Qd,Qs"));
		cardListAll.Add(SimpleCard.parser("Jc, Js,Qc,Qd,Th,Ts,Ks,Kc"));
		cardListAll.Add(SimpleCard.parser("Jc, Js,Qc,Qd,Kh,Ks,Td,Tc"));
		cardListAll.Add(SimpleCard.parser("As, Ah,Ac,Ad,2h  "));
		cardListAll.Add(SimpleCard.parser("Qs, Qh,Qc,Qd, 2s  "));
		cardListAll.Add(SimpleCard.parser("Jc, Js,9c,9s,Th,Ts"));
		cardListAll.Add(SimpleCard.parser("Ts, Th,Tc,Td  "));
		cardListAll.Add(SimpleCard.parser("3s, 3h,4c,4d,5h,5c"));
		cardListAll.Add(SimpleCard.parser("4c, 4h,5c,5d,6h,6s"));
		cardListAll.Add(SimpleCard.parser("5c, 5s,6c,6s,7h,7s"));
		cardListAll.Add(SimpleCard.parser("8c, 8s,6c,6s,7h,7s"));
		
		count = cardListAll.Count;
		
	}
	
	public static List<Card> deal (Deck deck, string message) {
		
		List<Card> listCard = new List<Card>();
		// Next(count) yields 0 to count-1, so each of the 17 presets is equally likely.
		List<SimpleCard> simpleCardList = cardListAll [random.Next (count)];
		foreach (SimpleCard sCard in simpleCardList) {
			Card card = deck.deal (sCard.getRank (), sCard.getSuit ());
			// A null from the deck is skipped, so the list can be shorter than the preset, or
			// empty.
			if (card == null) {
				continue;
			}
			listCard.Add (card);
		}
		
		Debug.Log ("Deal card Best card" + message + " found: " + listCard.Count);
		
		return listCard;
	}

}
