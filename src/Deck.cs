using System.Collections.Generic;
using UnityEngine;
using SouthernPoker;

/// <summary>
/// The 52 cards, made once under the table. A card is dealt at most once until the deck is reset or
/// shuffled.
/// </summary>
public class Deck {

    private List<Card> cards = new List<Card>();
    private List<Card> dealtCards = new List<Card>();
    private Transform parent;

    public Deck(BaseTable table) {
        parent = table.transform;
        for (int suit = 0; suit < BaseCard.NO_OF_SUITS; suit++) {
            for (int rank = 0; rank < BaseCard.NO_OF_RANKS; rank++) {
                GameObject go = new GameObject(BaseCard.RANK_SYMBOLS[rank] + BaseCard.SUIT_SYMBOLS[suit]);
                go.transform.parent = parent;
                go.AddComponent<UISprite>();
                Card card = go.AddComponent<Card>();
                card.init(suit, rank);
                cards.Add(card);
            }
        }
    }

    /// <summary>
    /// That card if it has not been dealt yet, else null.
    /// </summary>
    public Card deal(int rank, int suit) {
        foreach (Card card in cards) {
            if (card.getRank() == rank && card.getSuit() == suit) {
                if (dealtCards.Contains(card)) {
                    return null;
                }
                dealtCards.Add(card);
                return card;
            }
        }
        return null;
    }

    /// <summary>
    /// The next card of the shuffled order that has not been dealt, or null when none is left.
    /// </summary>
    public Card deal() {
        foreach (Card card in cards) {
            if (!dealtCards.Contains(card)) {
                dealtCards.Add(card);
                return card;
            }
        }
        return null;
    }

    public void shuffle() {
        reset();
        for (int i = cards.Count - 1; i > 0; i--) {
            int j = Random.Range(0, i + 1);
            Card temp = cards[i];
            cards[i] = cards[j];
            cards[j] = temp;
        }
    }

    public void reset() {
        dealtCards.Clear();
    }

    /// <summary>
    /// All cards back in the deck and idle: hidden, unselected, white and locked.
    /// </summary>
    public void resetCard() {
        reset();
        foreach (Card card in cards) {
            card.transform.parent = parent;
            card.gameObject.SetActive(false);
            card.unselectCard();
            card.colorTint(Color.white);
            card.isLock = true;
        }
    }
}
