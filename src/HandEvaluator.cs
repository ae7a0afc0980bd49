/*
 * Decides whether selected cards may be played and classifies them. getEvalueCard sorts the cards
 * in place and labels them high card, pair, three of a kind, four of a kind or straight, trying
 * findStraight and then findStraightA2 for the alternate ordering. checkValid uses that label to
 * test a play against the hand it comes from and against the previous play. playerKillOrFault
 * repeats the four-of-a-kind-over-a-two rule to update both players. A straight must use every
 * selected card.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SouthernPoker;

public class HandEvaluator {

    /// <summary>
    /// Returns false for an empty selection, a selection that would leave only twos in hand, or one
    /// that forms no combination; with no previous play, any combination is accepted.
    /// </summary>
    public static bool checkValid(List<Card> sortedCards, EvalueResult e, List<Card> myCardList) {
        if (sortedCards == null || sortedCards.Count < 1) {
            return false;
        }

        // Copy of the hand with each selected card removed once through the cards' equality; a
        // selected card not found in the hand changes nothing.
        List<Card> removes = new List<Card>(myCardList);
        foreach (Card c1 in sortedCards) {
            removes.Remove(c1);
        }

        // A play is refused when every card left in hand would be a two. Emptying the hand
        // entirely is allowed.
        bool allDeuce = true;
        if (removes.Count == 0) {
            allDeuce = false;
        }

        foreach (Card c2 in removes) {
            if (c2.getRank() != BaseCard.DEUCE) {
                allDeuce = false;
                break;
            }
        }

        if (allDeuce) {
            return false;
        }

        // This call also sorts sortedCards, so its last element is the top card used below.
        EvalueResult newEvalueResult = getEvalueCard(sortedCards);
        if (newEvalueResult == null) {
            return false;
        }

        if (e == null) {
            return true;
        }

        int newHandValueType = newEvalueResult.getHandValueType();
        int old_HandValueType = e.getHandValueType();
        int newLength = sortedCards.Count;
        int oldLength = e.getSimpleCards().Length;
        Card newTopCard = sortedCards[newLength-1];
        SimpleCard oldTopCard = e.getSimpleCards()[oldLength-1];


        // Needs the same type, the same card count and a strictly higher top rank; suits are not
        // compared. A previous three-card straight can therefore only fall to a three-card
        // straight with a higher top rank, never to a four-card one.
        if (newHandValueType == old_HandValueType && oldLength == newLength && newTopCard.getRank() > oldTopCard.getRank()) {
            return true;
        }

        // A single two can also be beaten by four of a kind.
        if (old_HandValueType == HandValueType.HIGH_CARD && oldTopCard.getRank() == BaseCard.DEUCE
            && newHandValueType == HandValueType.FOUR_OF_A_KIND)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// e is the previous play and e2 the new one. Applies checkValid's four-of-a-kind over single
    /// two rule to record the kill and the failed play.
    /// </summary>
    public static void playerKillOrFault(EvalueResult e, EvalueResult e2, Player actor, Player oldPlayer) {
        if (e == null || e2 == null) {
            return;
        }

        int newHandValueType = e2.getHandValueType();
        int old_HandValueType = e.getHandValueType();
        int newLength = e2.getSimpleCards().Length;
        SimpleCard newTopCard = e2.getSimpleCards()[newLength - 1];
        int oldLength = e.getSimpleCards().Length;
        SimpleCard oldTopCard = e.getSimpleCards()[oldLength - 1];

        if (old_HandValueType == HandValueType.HIGH_CARD && oldTopCard.getRank() == BaseCard.DEUCE
            && newHandValueType == HandValueType.FOUR_OF_A_KIND)
        {
            actor.KillDeuce();
            oldPlayer.FailKillDeuce();
        }
    }

    /// <summary>
    /// Sorts the caller's list in place by rank then suit. It re-sorts by getRankA2 when the
    /// straight exists only in that order, so the list ends in the order stored in the result.
    /// Returns null for an empty list or any selection matching no pattern, such as two cards of
    /// different rank.
    /// </summary>
    public static EvalueResult getEvalueCard(List<Card> sortedCards) {
        if (sortedCards == null || sortedCards.Count < 1) {
            Debug.LogError("wtf??");
            return null;
        }
        sortedCards.Sort(new CardCompare());

        int length = sortedCards.Count;

        if (length == 1) {
            return new EvalueResult(HandValueType.HIGH_CARD, sortedCards);
        } else if (length == 2) {
			Card c1 = sortedCards[0];
			Card c2 = sortedCards[1];
			
			if (c1.getRank() == c2.getRank()) {
				return new EvalueResult(HandValueType.ONE_PAIR, sortedCards);
			}
		} else if (length == 3) {
			Card c1 = sortedCards[0];
			Card c2 = sortedCards[2];
			
			// Sorted by rank, so equal first and last ranks mean all three cards share one rank.
			if (c1.getRank() == c2.getRank()) {
				return new EvalueResult(HandValueType.THREE_OF_A_KIND, sortedCards);
			}

            List<Card> straigh = findStraight(sortedCards);
            // The run must cover every card; a shorter run found inside the selection does not
            // count as a straight.
            if (straigh != null && straigh.Count == length)
            {
                return new EvalueResult(HandValueType.STRAIGHT, sortedCards);
            }

            straigh = findStraightA2(sortedCards);

            if (straigh != null && straigh.Count == length)
            {
                sortedCards.Sort(new CardCompareA2());
                return new EvalueResult(HandValueType.STRAIGHT, sortedCards);
            }
        } else if (length == 4) {
            Card c1 = sortedCards[0];
			Card c2 = sortedCards[3];
			
			if (c1.getRank() == c2.getRank()) {
				return new EvalueResult(HandValueType.FOUR_OF_A_KIND, sortedCards);
			}

            List<Card> straigh = findStraight(sortedCards);
            if (straigh != null && straigh.Count == length)
            {
                return new EvalueResult(HandValueType.STRAIGHT, sortedCards);
            }

            straigh = findStraightA2(sortedCards);
            if (straigh != null && straigh.Count == length)
            {
                sortedCards.Sort(new CardCompareA2());
                return new EvalueResult(HandValueType.STRAIGHT, sortedCards);
            }
        }
        else {
            List<Card> straigh = findStraight(sortedCards);
            if (straigh != null && straigh.Count == length)
            {
                return new EvalueResult(HandValueType.STRAIGHT, sortedCards);
            }

            straigh = findStraightA2(sortedCards);
            if (straigh != null && straigh.Count == length)
            {
                sortedCards.Sort(new CardCompareA2());
                return new EvalueResult(HandValueType.STRAIGHT, sortedCards);
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first run of at least 3 consecutive ranks, searching greedily from each start.
    /// A two never extends a run. Duplicate ranks are skipped, so ranks 0,1,1,2 give a run of 3
    /// against 4 cards, and the caller rejects it.
    /// </summary>
    private static List<Card> findStraight(List<Card> sortedCards) {
        int length = sortedCards.Count;
        if (length < 3) {
            return null;
        }

        int currentRank;
        Card card2;
        List<Card> temp = new List<Card>();

        for (int i = 0; i < length; i++) {
            temp.Add(sortedCards[i]);
            currentRank = sortedCards[i].getRank();
            for (int j = i + 1; j < length; j++) {
                card2 = sortedCards[j];
                if (card2.getRank() != BaseCard.DEUCE && card2.getRank() == currentRank + 1) {
                    temp.Add(card2);
                    currentRank = card2.getRank();
                }
            }
            // A run shorter than 3 from this start is thrown away, and the next card is tried as
            // the start.
            if (temp.Count >= 3) {
				return temp;
			}
            temp.Clear();
        }

        return null;
    }

    /// <summary>
    /// Works like findStraight but on a copy sorted by getRankA2, leaving the caller's order
    /// untouched. Only starts whose getRankA2 is at most 1 are tried, and because the copy is
    /// ascending, the first larger start ends the search. From each start the run grows on every +1
    /// rank, skips equal ranks and stops at a gap. A run of 3 or more is collected again in a
    /// second pass and returned, even if it is shorter than the list.
    /// </summary>
    private static List<Card> findStraightA2(List<Card> sortedCards) {
        int length = sortedCards.Count;
        if (length < 3) {
            return null;
        }

        List<Card> sortedCardsA = new List<Card>(sortedCards);
        sortedCardsA.Sort(new CardCompareA2());

        int straightLength;
        int currentRank;
        Card card2;
        List<Card> temp = new List<Card>();


        // Starts stop two short of the end, since a run needs three cards.
        for (int i = 0; i < length - 2; i++)
        {
            straightLength = 1;
            currentRank = sortedCardsA[i].getRankA2();

            if (currentRank > 1) {
                break;
            }

            for (int j = i + 1; j < length; j++)
            {
                card2 = sortedCardsA[j];
                if (card2.getRankA2() == currentRank + 1)
                {
                    straightLength++;
                    currentRank = card2.getRankA2();
                }
                else if (card2.getRankA2() > currentRank + 1) {
                    break;
                }
            }

            if (straightLength > 2)
            {
                temp.Clear();

				// elevated i qua, refind:
				temp.Add(sortedCardsA[i]);

                straightLength = 1;
                currentRank = sortedCardsA[i].getRankA2();
                for (int j = i + 1; j < length; j++)
                {
                    card2 = sortedCardsA[j];
                    if (card2.getRankA2() == currentRank + 1)
                    {
                        temp.Add(card2);
                        straightLength++;
                        currentRank = card2.getRankA2();
                    }
                    else if (card2.getRankA2() > currentRank + 1)
                    {
                        break;
                    }
                }


                return temp;
            }
        }

        return null;
    }

    /// <summary>
    /// Slides a four-card window over the rank-sorted list, where equal first and last ranks mean
    /// four of a kind. Returns the first match in window order 0, 3, 2, 1, or an empty list when
    /// there is no match or fewer than four cards.
    /// </summary>
    private static List<Card> findFourOfKind(List<Card> sortedCards) {
        List<Card> foursList = new List<Card>();

        int length = sortedCards.Count;
        if (length < 4) {
            return foursList;
        }

        Card c1, c2;

        for (int i = 0; i < length-3; i++) {
            c1 = sortedCards[i];
            c2 = sortedCards[i + 3];
            
            if (c2.getRank() == c1.getRank()) {
                foursList.Add(c1);
                foursList.Add(c2);
                foursList.Add(sortedCards[i + 2]);
                foursList.Add(sortedCards[i + 1]);
                return foursList;
            }
        }

        return foursList;
    }

    /// <summary>
    /// Walks the rank-sorted list, keeping the current same-rank cards in temp. Each time
    /// pairLength reaches 2, temp is appended to the result and the count restarts at 0 within that
    /// rank. A new rank resets temp to that card and the count to 1. An empty input gives an empty
    /// list.
    /// </summary>
    private static List<Card> findSixTwoPair(List<Card> sortedCards) {
        List<Card> two = new List<Card>();

        int sameNumber = 0;
        int pairLength = 1;
        int length = sortedCards.Count;
        if (length == 0) {
            return two;
        }
        Card c = sortedCards[0];
        int lastRank = c.getRank();
        List<Card> temp = new List<Card>();

        for (int i = 1; i < length; i++) {
            c = sortedCards[i];
            if (c.getRank() == lastRank) {
                pairLength++;
                temp.Add(c);
                if (pairLength == 2)
                {
                    sameNumber++;
                    pairLength = 0;
                    two.AddRange(new List<Card>(temp));
                    temp.Clear();
                }
            }
            else
            {
                temp.Clear();
                temp.Add(c);
                pairLength = 1;
                lastRank = c.getRank();
            }
        }

        return two;
    }
}
