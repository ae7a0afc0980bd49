/*
 * Helpers that a card bot uses to find playable groups in a hand: runs of consecutive ranks, sets
 * of equal rank, and a depth-first search that splits a whole hand into such groups. Most scanners
 * expect a list sorted ascending by CardCompare and compare cards by getRank, treating
 * BaseCard.DEUCE specially in runs. findAllStrongGroup feeds isCanXam, merging the scanners'
 * results with mergeList, and the scanners drop rank-equal duplicates with distrincList. The
 * protected selectors build candidate lists and pass them to getRsultFromAll, which picks one
 * using the aggression value and Unity's Random.
 */
using System.Collections.Generic;
using SouthernPoker;
using UnityEngine;

public class BotUtils
{
	public BotUtils ()
	{
	}
	/// <summary>
	/// Depth-first search. Returns true when tempList can be used up by groups from
	/// findAllStrongGroup, ending in a non-empty remainder that HandEvaluator accepts and that is
	/// not all twos. On success resultList holds the chosen groups in order; on failure it is
	/// left unchanged. tempList is reordered, because findAllStrongGroup sorts it in place.
	/// </summary>
	public static bool isCanXam(List<Card> tempList, List<List<Card>> resultList ) {
		// A null result means HandEvaluator does not accept the remaining cards as one hand.
		EvalueResult evalue = HandEvaluator.getEvalueCard (tempList);
		if (evalue != null) {
			bool isAllDeuce = true;
			foreach (Card c in tempList) {
				if (c.getRank () != BaseCard.DEUCE) {
					isAllDeuce = false;
				}
			}
			// An accepted remainder made only of twos does not end the search. An empty
			// tempList finds no groups, so it always returns false.
			if(!isAllDeuce){
				resultList.Add (tempList);
				return true;
			}
		} 

		// This call re-sorts tempList in place, so the caller's list comes back reordered.
		List<List<Card>> allGoodGroup = findAllStrongGroup (tempList);
		if (allGoodGroup.Count == 0) {
			return false;
		}
		foreach (List<Card> tempGroupGood in allGoodGroup) {
			// Each branch removes its group from its own copy; List.Remove drops the first equal
			// card, so sibling branches still start from the full list.
			List<Card> copyTemp = new List<Card> (tempList);
			foreach (Card cardInGroup in tempGroupGood) {
				copyTemp.Remove (cardInGroup);
			}
			// Building on a copy means a failed branch leaves resultList as it was; only a
			// successful branch copies its path back into it.
			List<List<Card>> tempCopy = new  List<List<Card>>(resultList);
			tempCopy.Add (tempGroupGood);
			bool isFound = isCanXam (copyTemp, tempCopy);
			if (isFound) {
				resultList.Clear ();
				foreach(List<Card> temp in tempCopy){
					resultList.Add (temp);
				}
				return true;
			}
		}
		
		return false;
	}
	public static List<List<Card>> findAllStrongGroup(List<Card> tempList ){
		// findAllStraight and findAllSameKind rely on ascending order to stop their inner scans at
		// the first larger rank.
		tempList.Sort (new CardCompare ());
		// A run qualifies if it starts at THREE or above with 6+ cards, at SEVEN or above with 5+,
		// at JACK or above with 4+, or at QUEEN or above with 3+.
		List<List<Card>> allStraight6 = findAllStraight (tempList, BaseCard.THREE, 6);
		List<List<Card>> allStraight5 = findAllStraight (tempList, BaseCard.SEVEN, 5);
		List<List<Card>> allStraight4 = findAllStraight (tempList, BaseCard.JACK, 4);
		List<List<Card>> allStraight3 = findAllStraight (tempList, BaseCard.QUEEN, 3);
		List<List<Card>> allSameKind4 = findAllSameKind (tempList, BaseCard.THREE, 4);
		List<List<Card>> allSameKind3 = findAllSameKind (tempList, BaseCard.SEVEN, 3);
		// Pairs and single cards are only taken among the twos.
		List<List<Card>> allSameKind2 = findAllSameKind (tempList, BaseCard.DEUCE, 2);
		List<List<Card>> allSameKind1 = findAllSameKind (tempList, BaseCard.DEUCE, 1);
		// findAllStraightA2 compares getRankA2 values, so it gets its own ordering; tempList is
		// left in this order.
		tempList.Sort (new CardCompareA2());
		List<List<Card>> allStraightA2 = findAllStraightA2 (tempList, 7);
		List<List<Card>> resultList = new List<List<Card>> ();
		// mergeList keeps a group from its first argument only when no group in the second has the
		// same ranks, so on a rank tie the later category's copy is kept.
		resultList = mergeList(allStraight6, allStraight5);
		resultList = mergeList(resultList, allStraight4);
		resultList = mergeList(resultList, allStraight3);
		resultList = mergeList(resultList, allSameKind4);
		resultList = mergeList(resultList, allSameKind3);
		resultList = mergeList(resultList, allSameKind2);
		resultList = mergeList(resultList, allSameKind1);
		resultList = mergeList(resultList, allStraightA2);
		return resultList;
	}
	/// <summary>
	/// Finds each run of at least max(3, minCount) cards that starts at a card of rank &gt;=
	/// minRank, and also each shorter prefix down to minCount. Input must be ascending. A two is
	/// never appended after the first card. Example: ranks 3,4,5,6 with minCount 3 give 3-4-5-6,
	/// 3-4-5 and 4-5-6.
	/// </summary>
	public static List<List<Card>> findAllStraight (List<Card> sortedCards, int minRank, int minCount)
	{
		int cardCount = sortedCards.Count;
		// Fewer than 3 cards cannot form a run.
		if (cardCount < 3) {
			return new List<List<Card>> ();
		}
		int rank;
		Card tempCard;
		List<List<Card>> tempResult = new List<List<Card>> ();
		List<Card> cardGroupResult = new List<Card> ();
		for (int i = 0; i < cardCount; i++) {
			rank = sortedCards [i].getRank ();
			if (rank < minRank) {
				continue;
			}
			cardGroupResult.Add (sortedCards [i]);
			for (int j = i + 1; j < cardCount; j++) {
				tempCard = sortedCards [j];
				// A card of equal rank matches neither branch and is skipped, so duplicates
				// between run steps do not end the run; a rank gap ends it.
				if (tempCard.getRank () != BaseCard.DEUCE && tempCard.getRank () == rank + 1) {
					cardGroupResult.Add (tempCard);
					rank = tempCard.getRank ();
				} else if (tempCard.getRank () > rank + 1) {
					break;
				}
			}
			if (cardGroupResult.Count > 2 && cardGroupResult.Count >= minCount) {
				while (cardGroupResult.Count >= minCount) {
					tempResult.Add (new List<Card> (cardGroupResult));
					cardGroupResult.RemoveAt (cardGroupResult.Count - 1);
				}
			}
			cardGroupResult.Clear ();
		}
		// Starting from each copy of a rank gives rank-equal runs: sorted 3♠,3♥,4,5 yields 3♠-4-5
		// and 3♥-4-5, and only the first is kept.
		distrincList (tempResult);
		return tempResult;
	}
	/// <summary>
	/// Same scan as findAllStraight but using getRankA2. Only cards whose A2 rank is 0 or 1 can
	/// start a run, and twos are not excluded.
	/// </summary>
	public static List<List<Card>> findAllStraightA2 (List<Card> sortedCards, int minCount)
	{
		int cardCount = sortedCards.Count;
		if (cardCount < 3) {
			return new List<List<Card>> ();
		}
		int rank;
		Card tempCard;
		List<List<Card>> tempResult = new List<List<Card>> ();
		List<Card> cardGroupResult = new List<Card> ();
		for (int i = 0; i < cardCount; i++) {
			rank = sortedCards [i].getRankA2 ();
			// The scan stops at the first card whose A2 rank exceeds 1; later cards are not
			// checked.
			if (rank > 1) {
				break;
			}
			cardGroupResult.Add (sortedCards [i]);
			for (int j = i + 1; j < cardCount; j++) {
				tempCard = sortedCards [j];
				if (tempCard.getRankA2 () == rank + 1) {
					cardGroupResult.Add (tempCard);
					rank = tempCard.getRankA2 ();
				} else if (tempCard.getRankA2 () > rank + 1) {
					break;
				}
			}
			if (cardGroupResult.Count > 2 && cardGroupResult.Count >= minCount) {
				while (cardGroupResult.Count >= minCount) {
					tempResult.Add (new List<Card> (cardGroupResult));
					cardGroupResult.RemoveAt (cardGroupResult.Count - 1);
				}
			}
			cardGroupResult.Clear ();
		}
		distrincList (tempResult);
		return tempResult;
	}
	/// <summary>
	/// For each card at or above minRank, collects that card and the following equal-rank cards up
	/// to kindCount and keeps the group only at exactly kindCount. Example: three sevens with
	/// kindCount 2 give 7a-7b and 7b-7c, deduplicated to one pair; kindCount 1 yields one single
	/// per rank.
	/// </summary>
	public static List<List<Card>> findAllSameKind (List<Card> sortedCards, int minRank, int kindCount)
	{
		int cardCount = sortedCards.Count;
		int rank;
		Card tempCard;
		
		List<List<Card>> tempResult = new List<List<Card>> ();
		List<Card> cardGroupResult = new List<Card> ();
		for (int i = 0; i < cardCount; i++) {
			rank = sortedCards [i].getRank ();
			if (rank < minRank) {
				continue;
			}
			cardGroupResult.Add (sortedCards [i]);
			for (int j = i + 1; j < cardCount; j++) {
				if (cardGroupResult.Count >= kindCount) {
					break;
				}
				tempCard = sortedCards [j];
				if (tempCard.getRank () == rank) {
					cardGroupResult.Add (tempCard);
					rank = tempCard.getRank ();
				} else if (tempCard.getRank () > rank) {
					break;
				}
			}
			if (cardGroupResult.Count == kindCount) {
				tempResult.Add(new List<Card> (cardGroupResult));
			}
			cardGroupResult.Clear ();
		}
		distrincList (tempResult);
		return tempResult;
	}
	/// <summary>
	/// Counts baseCard itself as one and collects other cards of its rank, matched by reference,
	/// until kindCount is reached. Returns only the other cards, kindCount-1 of them, or null if
	/// there are too few.
	/// </summary>
	public static List<Card> findSameKindFromCard(List<Card> sortedCards, Card baseCard, int kindCount){
		int cardCount = sortedCards.Count;
		int rank = baseCard.getRank ();
		Card tempCard;
		int count = 1;
		
		List<Card> cardGroupResult = new List<Card> ();
		for (int i = 0; i < cardCount; i++) {
			tempCard = sortedCards [i];
			if(tempCard != baseCard && tempCard.getRank () == rank) {
				cardGroupResult.Add (tempCard);
				count ++;
			}
			if(count == kindCount) {
				break;
			}
		}
		if (count == kindCount) {
			return cardGroupResult;
		}
		return null;
	}
	/// <summary>
	/// Returns the straitCount-1 cards that follow baseCard's rank upward, excluding baseCard and
	/// never adding a two. Returns null for a shorter run or fewer than 3 cards.
	/// </summary>
	public static List<Card> findStraightFromCard(List<Card> sortedCards, Card baseCard, int straitCount){
		int cardCount = sortedCards.Count;
		if(cardCount < 3){
			return null;
		}
		int rank = baseCard.getRank ();
		Card tempCard;
		
		List<Card> cardGroupResult = new List<Card> ();
		for (int i = 0; i < cardCount; i++) {
			tempCard = sortedCards [i];
			// Cards equal in rank to the current end are skipped, and a rank more than one above
			// it stops the scan.
			if (tempCard != baseCard && tempCard.getRank () != BaseCard.DEUCE && tempCard.getRank () == rank + 1) {
				cardGroupResult.Add (tempCard);
				rank = tempCard.getRank ();
			} else if (tempCard.getRank () > rank + 1) {
				break;
			}
			if(cardGroupResult.Count == straitCount -1){
				break;
			}
		}
		if (cardGroupResult.Count == straitCount -1) {
			return cardGroupResult;
		}
		
		return null;
	}
	/// <summary>
	/// Returns how many further equal-rank cards follow the first card at or above minRank that has
	/// at least two of them, i.e. a set of three or more. Example: four nines give 3; a pair alone
	/// resets the count and the scan moves on; 0 means none found.
	/// </summary>
	public static int isHasSameKind (List<Card> sortedCards, int minRank)
	{
		int cardCount = sortedCards.Count;
		int rank;
		Card tempCard;
		int resultCount = 0;
		for (int i = 0; i < cardCount; i++) {
			rank = sortedCards [i].getRank ();
			if (rank < minRank) {
				continue;
			}
			for (int j = i + 1; j < cardCount; j++) {
				tempCard = sortedCards [j];
				if (tempCard.getRank () == rank) {
					resultCount ++;
					rank = tempCard.getRank ();
				} else if (tempCard.getRank () > rank) {
					break;
				}
			}
			if(resultCount >= 2){
				return resultCount;
			}
			resultCount = 0;
		}
		return 0;
	}
	
	/// <summary>
	/// Compares ranks position by position; suits are ignored and order matters.
	/// </summary>
	public static bool isSameGroup(List<Card> list1, List<Card> list2){
		if(list1.Count != list2.Count){
			return false;
		}
		for (int i = 0; i < list1.Count; i++) {
			if(list1[i].getRank() != list2[i].getRank()){
				return false;
			}
		}
		return true;
		
	}
	/// <summary>
	/// Returns a new list holding listBig minus the cards of listSub, removing one equal card per
	/// listSub entry, re-sorted by CardCompare.
	/// </summary>
	public static List<Card> sub(List<Card> listBig, List<Card> listSub){
		List<Card> list = new List<Card> (listBig);
		foreach (Card card in listSub) {
			if(listBig.IndexOf (card)>=0){
				list.Remove (card);
			}
		}
		list.Sort (new CardCompare());
		return list;
	}
	/// <summary>
	/// Removes in place every group whose ranks match an earlier group, keeping the first; the j--
	/// rechecks the group that shifted into the removed slot.
	/// </summary>
	public static void distrincList(List<List<Card>> listGroup){
		for (int i = 0; i < listGroup.Count-1; i++) {
			List<Card> cardGroup1 = listGroup[i];
			for (int j = i + 1; j < listGroup.Count; j++) {
				List<Card> cardGroup2 = listGroup [j];
				if(isSameGroup(cardGroup1, cardGroup2)){
					listGroup.Remove(cardGroup2);
					j--;
				}
			}
		}
	}
	
	
	/// <summary>
	/// Returns a new list: groups of the first list with no rank-equal match in the second,
	/// followed by all groups of the second, including duplicates within it.
	/// </summary>
	public static List<List<Card>> mergeList(List<List<Card>> listGroup1, List<List<Card>> listGroup2){
		List<List<Card>> result = new List<List<Card>> ();
		for (int i = 0; i < listGroup1.Count; i++) {
			List<Card> cardGroup1 = listGroup1[i];
			bool isAdd = true;
			for (int j = 0; j < listGroup2.Count; j++) {
				List<Card> cardGroup2 = listGroup2 [j];
				if(isSameGroup(cardGroup1, cardGroup2)){
					isAdd = false;
					break;
				}
			}
			if(isAdd){
				result.Add(cardGroup1);
			}
		}
		for (int i = 0; i < listGroup2.Count; i++) {
			List<Card> cardGroup1 = listGroup2[i];
				result.Add(cardGroup1);
		}
		return result;
	}
	
	
	
	/// <summary>
	/// Looks for runs of exactly as many cards as simpleCards, whose first card ranks above the
	/// first played card and whose last card ranks above the last one. When the played ranks are
	/// descending, rankMin becomes -1, so the start-rank check then only drops ranks at or below
	/// -1.
	/// </summary>
	protected static List<Card> findStraight(List<Card> sortedCards, SimpleCard[] simpleCards, int aggression, bool isHasBaoXam){
		int cardCount = simpleCards.Length;
		int rankMin = simpleCards [0].getRank ();
		int rankMax = simpleCards [cardCount -1].getRank ();
		if(rankMin > rankMax){
			rankMin = -1;
		}
		int size = sortedCards.Count;
		if (size < cardCount) {
			return new List<Card>();
		}
		
		int rank;
		Card tempCard;
		List<List<Card>> tempResult = new List<List<Card>> ();
		List<Card> cardGroupResult = new List<Card> ();
		for (int i = 0; i < size; i++) {
			cardGroupResult.Add(sortedCards[i]);
			rank = sortedCards [i].getRank ();
			if(rank <= rankMin){
				cardGroupResult.Clear ();
				continue;
			}
			for (int j = i + 1; j < size; j++) {
				tempCard = sortedCards [j];
				// This stops a run from growing beyond the target length.
				if (cardGroupResult.Count > cardCount) {
					break;
				}
				if (tempCard.getRank () != BaseCard.DEUCE && tempCard.getRank () == rank + 1) {
					cardGroupResult.Add (tempCard);
					rank = tempCard.getRank ();
				} else if (tempCard.getRank () == rank) {
					continue;
				} else {
					cardGroupResult.Clear ();
					break;
				}
				// Example: played 5-6-7 gives rankMax 7, so 6-7-8 qualifies but 5-6-7 does not.
				if (cardGroupResult.Count == cardCount && tempCard.getRank () > rankMax) {
					tempResult.Add(new List<Card> (cardGroupResult));
					break;
				}
			}
			cardGroupResult.Clear ();
		}
		return getRsultFromAll (tempResult, aggression);
	}
	/// <summary>
	/// For each start card, records its longest run of 3+ non-two successors; no prefixes and no
	/// deduplication.
	/// </summary>
	protected static List<List<Card>> randomStraight (List<Card> sortedCards)
	{
		int cardCount = sortedCards.Count;
		if (cardCount < 3) {
			return new List<List<Card>>();
		}
		int rank;
		Card tempCard;
		List<List<Card>> tempResult = new List<List<Card>> ();
		List<Card> cardGroupResult = new List<Card> ();
		for (int i = 0; i < cardCount; i++) {
			cardGroupResult.Add (sortedCards [i]);
			rank = sortedCards [i].getRank ();
			for (int j = i + 1; j < cardCount; j++) {
				tempCard = sortedCards [j];
				if (tempCard.getRank () != BaseCard.DEUCE&& tempCard.getRank () == rank + 1) {
					cardGroupResult.Add (tempCard);
					rank = tempCard.getRank ();
				} else if(tempCard.getRank () > rank + 1) {
					break;
				}
			}
			if (cardGroupResult.Count > 2) {
				tempResult.Add(new List<Card> (cardGroupResult));
			}
			cardGroupResult.Clear ();
		}
		
		return tempResult;
	}
	
	/// <summary>
	/// Empty input yields a new empty list. With more than two candidates and aggression at 100 or
	/// more, Random.Range(0, count) picks any index, with count excluded; otherwise the first
	/// candidate is returned.
	/// </summary>
	protected static List<Card> getRsultFromAll (List<List<Card>> allList, int aggression)
	{
		int count = allList.Count;
		int random = Random.Range (0, count);
		if (count < 1) {
			return new List<Card>();
		} else if (count > 2 && aggression >= 100) {
			return allList [random];
		} else {
			return allList [0];
		}
	}
	/// <summary>
	/// Collects sets of totalOfKind equal cards with rank above rankTarget. After a set is stored,
	/// kind is emptied but rank kept, so four fives with totalOfKind 2 yield two separate pairs.
	/// </summary>
	public static List<Card> getOnOfKind (List<Card> sortedCards, int rankTarget, int suitTarget, int totalOfKind, int aggression, bool isHasBaoXam)
	{
		List<Card> kind = new List<Card> ();
		int size = sortedCards.Count;
		if (size < totalOfKind) {
			return kind;
		}
		Card card = sortedCards [0];
		int rank = card.getRank ();
		kind.Add (card);
		
		List<List<Card>> many = new List<List<Card>>();
		for (int index = 1; index < size; index++) {	
			card = sortedCards [index];

			// With more than 5 cards, aggression below 150 and no isHasBaoXam, twos are
			// skipped and the current set is reset.
			if(size > 5 && card.getRank () == BaseCard.DEUCE && aggression < 150 && !isHasBaoXam){
				// Setting rank to the two's rank means the next non-two card takes the reset
				// branch and starts a new set.
				kind.Clear();
				rank = card.getRank();
				continue;
			}	

			if (card.getRank () == rank && rank > rankTarget) {
				
				kind.Add (card);
				if (kind.Count == totalOfKind) {
					Debug.Log ("Found res.Count " + kind.Count + " |total: " + totalOfKind);
					many.Add(new List<Card>(kind));
					kind.Clear();
					continue;
				}
				continue;
			}
			kind.Clear ();
			kind.Add (card);
			rank = card.getRank ();

		}
		Debug.Log ("Found four: " + many.Count);
		// Returns an empty list when no set was found.
		return getRsultFromAll (many, aggression);
	}
	/// <summary>
	/// Returns the first card that is the three of spades, or null.
	/// </summary>
	public static Card getThreeSpade(List<Card> list){
		foreach (Card card in list) {
			if(card.getRank() == BaseCard.THREE && card.getSuit() == BaseCard.SPADES){
				return card;
			}
		}
		return null;
	}
	/// <summary>
	/// A null array counts as not having the card.
	/// </summary>
	public static bool hasCard(SimpleCard[] list, int rank){
		if (list == null) {
			return false;
		}

		foreach (SimpleCard card in list) {
			if(card.getRank() == rank){
				return true;
			}
		}
		return false;
	}
	public static bool hasCard(SimpleCard[] list, int rank, int suit){
		if (list == null) {
			return false;
		}
		
		foreach (SimpleCard card in list) {
			if(card.getRank() == rank && card.getSuit () == suit){
				return true;
			}
		}
		return false;
	}
	public static bool hasCardRank(List<Card> list, int rank){
		foreach (Card card in list) {
			if(card.getRank() == rank){
				return true;
			}
		}
		return false;
	}
	public static bool hasHigherCardRank(List<Card> list, int rank){
		foreach (Card card in list) {
			if(card.getRank() > rank){
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Counts cards of exactly this rank; 0 on an empty list.
	/// </summary>
	public static int hasCardRankCount(List<Card> list, int rank){
		int count = 0;
		foreach (Card card in list) {
			if(card.getRank() == rank){
				count ++;
			}
		}
		return count;
	}
	public static int hasHigherCardRankCount(List<Card> list, int rank){
		int count = 0;
		foreach (Card card in list) {
			if(card.getRank() > rank){
				count ++;
			}
		}
		return count;
	}

	/// <summary>
	/// Returns the first card above rankTarget as a one-card list, which is the lowest such card
	/// when the input is ascending; otherwise an empty list.
	/// </summary>
	protected static List<Card> getHighCard (List<Card> sortedCards, int rankTarget, int suitTarget, int aggression)
	{
		int size = sortedCards.Count;
		List<Card> kind = new List<Card> ();
		for (int index = 0; index < size; index++) {
			Card card = sortedCards[index];
			if(card.getRank() > rankTarget){
				kind.Add (card);
				return kind;
			}
		}
		if (kind.Count < 1) {
			return new List<Card>();
		} else {
			return kind;
		}
	}

	/// <summary>
	/// Scans from the end, so on ascending input this returns the highest card above rankTarget.
	/// </summary>
	protected static List<Card> getHighesCard (List<Card> sortedCards, int rankTarget, int suitTarget, int aggression)
	{
		int size = sortedCards.Count;
		List<Card> kind = new List<Card> ();
		for (int index = size -1; index >= 0; index--) {
			Card card = sortedCards[index];
			if(card.getRank() > rankTarget){
				kind.Add (card);
				return kind;
			}
		}
		if (kind.Count < 1) {
			return new List<Card>();
		} else {
			return kind;
		}
	}

}
