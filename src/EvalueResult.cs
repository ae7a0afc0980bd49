/*
 * Holds a played combination as its hand type plus the rank and suit of each card, in the order
 * given. It converts to and from the cache string type,cards with the cards joined by '-'. When
 * parsing, each card is read from its first two characters as a rank symbol and then a suit
 * symbol.
 */
using UnityEngine;
using System.Collections.Generic;
using SouthernPoker;
using System;

public class EvalueResult {

    public const int HIGH_CARD = HandValueType.HIGH_CARD;
    public const int ONE_PAIR = HandValueType.ONE_PAIR;
    public const int ONE_THREE_OF_KIND = HandValueType.THREE_OF_A_KIND;
    public const int FOUR_OF_KIND = HandValueType.FOUR_OF_A_KIND;
    public const int STRAINGHT = HandValueType.STRAIGHT;

    private int handValueType;
    private SimpleCard[] simpleCards;

    /// <summary>
    /// Card order is kept, so the last entry is the top card that HandEvaluator compares.
    /// </summary>
    public EvalueResult(int handValueType, List<Card> cardList) {
        this.handValueType = handValueType;
        simpleCards = new SimpleCard[cardList.Count];
        for (int i = 0; i < simpleCards.Length; i++) {
            Card c = cardList[i];
            simpleCards[i] = new SimpleCard(c.getRank(), c.getSuit());
        }
    }

    /** Ví dụ: 4,Hd-Hh-3s-7d-Qs */
    public EvalueResult(string data) {
        string[] arrs = data.Trim().Split(',');
		this.handValueType = int.Parse(arrs[0].Trim());

        string[] cards = arrs[1].Trim().Split('-');
        simpleCards = new SimpleCard[cards.Length];

        for (int i = 0; i < cards.Length; i++) {
            string c = cards[i];
            simpleCards[i] = new SimpleCard(BaseCard.GetRankBySymbol(c[0]+""), BaseCard.GetSuitBySymbol(c[1]+""));
        }
    }

    /** 3,Jd-Jh-6s-6d-Kd */
    public string toCacheString() {
        string data = handValueType + ",";
        string cards = string.Empty;
        foreach (SimpleCard s in simpleCards) {
            cards += s.toCacheString() + "-";
        }
        // Drops the trailing '-'; with no cards the Substring length is -1 and the call throws.
        return data + cards.Substring(0, cards.Length - 1);
    }

    public int getHandValueType() {
        return this.handValueType;
    }

    /// <summary>
    /// Returns the internal array itself, so changes made by a caller affect this result.
    /// </summary>
    public SimpleCard[] getSimpleCards() {
        return simpleCards;
    }
}
