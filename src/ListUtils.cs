/*
 * Tests card membership by rank and suit rather than by reference, and checks a list for any
 * non-bot player; null inputs give false.
 */
using UnityEngine;
using System.Collections.Generic;
using SouthernPoker;

public class ListUtils {
    public static bool contains(List<Card> list, Card card) {
		if (list == null || card == null) {
			return false;
		}
		foreach (Card c in list) {
			if (c.getRank() == card.getRank() && c.getSuit() == card.getSuit()) {
				return true;
			}
		}
		return false;
	}

    public static bool containsPlayer(List<Player> list) {
		if (list == null) {
			return false;
		}
		foreach (Player p in list) {
			if (!p.isBot) {
				return true;
			}
		}
		return false;
	}
}
