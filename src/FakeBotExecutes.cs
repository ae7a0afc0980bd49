/*
 * When the fake-card option is on, rearranges the hands of bot players who still have a turn so
 * the acting bot holds a set or run matching its hand size. It pools the bots' cards, sorts them,
 * and picks a group from the pool with getOnOfKind or findStraight. If a group of exactly the
 * right size is found, it goes to the actor through switchFakeCards, the rest of the pool is dealt
 * to the other bots in consecutive slices, and each of those bots then gets afterSwitch. The
 * chosen cards are returned, or an empty list when nothing changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SouthernPoker;

public class FakeBotExecutes
{
	public FakeBotExecutes ()
	{
	}
	
	public static List<Card> getCardFake(List<Card> cardList, int count, bool isStraight){
		if(!isStraight){
			// Both helpers get a copy, so cardList itself is not changed.
			return getOnOfKind (new List<Card>(cardList), count);
		}
		
		return findStraight (new List<Card>(cardList), count);
		
	}
	public static List<Card> randomHighCard (List<Card> sortedCards,bool forceFourOfKind, Player actor)
	{
		if(!MainMenu.isUseFakeCard()){
			return new List<Card>();
		}
		
		List<Player> listPlayer = Table.getInstance().getHasTurnPlayers();
		List<Card> oldCards = new List<Card>(); 
		Debug.Log("----------- c cards for " + actor.name + " |total: " + sortedCards.Count +"|total: " + actor.getCardList().Count +" --------------");
		foreach(Player player in listPlayer){
			if(player.isBot){
				Debug.Log("----------- c cards for " + player.name + " |total: " + player.getCardList().Count +"--------------");
				oldCards.AddRange(player.getCardList());
			}
		}
		
		int count = sortedCards.Count;
		// The helpers scan ascending ranks, so the pool must be sorted first.
		oldCards.Sort(new CardCompare());
		List<Card> result = null;
		// Forced: a four of a kind. Up to 2 cards: a set of that size. 3 or 4: a coin flip between
		// a run and a set, falling back to the other kind. 5 or more: a run.
		if(forceFourOfKind){
			result = getCardFake(new List<Card>(oldCards), 4,false);
		}
		else if(count <= 2){
			result = getCardFake(new List<Card>(oldCards), count,false);
		}
		else if(count <=4){
			bool isStraight = UnityEngine.Random.value > 0.5f;
			result = getCardFake(new List<Card>(oldCards), count,isStraight);
			if(result == null || result.Count <1){
				result = getCardFake(new List<Card>(oldCards), count,!isStraight);
			}
		}
		else{
			result = getCardFake(new List<Card> (oldCards), count,true);
		}
		
		if(result != null && result.Count == count){
			Debug.Log("----------- updated cards for " + actor.name + "   size: " + actor.getCardList().Count + " | cardList: " + oldCards.Count +"--------------");
			foreach (Card item in result) {
				// Cards given to the actor are taken out of the pool so they are not dealt again.
				oldCards.Remove(item);
			}
			
			actor.switchFakeCards(result);
			int index = 0;
			foreach(Player player in listPlayer){
				if(player.isBot && !player.name.Equals(actor.name)){
					int countRandom =  player.getCardList().Count ;
					// A bot whose hand is larger than the whole pool keeps its cards.
					if(oldCards.Count < countRandom){
						Debug.LogError("-------WTF?? " + oldCards.Count + "| total: " + countRandom);
						continue;
					}
					// index advances by each hand size, so the slices of the pool do not overlap.
					List<Card> newCards = new List<Card>(oldCards.GetRange(index, countRandom));
					index += countRandom;
					Debug.Log("----------- updated cards for " + player.name + " |total: " + countRandom + " | size: " + newCards[0].toString() +"--------------");
					player.switchFakeCards(newCards);
					
				}
			}
			// afterSwitch runs only after every hand has been replaced.
			foreach(Player player in listPlayer){
				if(player.isBot && !player.name.Equals(actor.name)){
					player.afterSwitch();
				}
			}
			Debug.Log("----------- Hacked --------------");
			return result;
		}
		Debug.Log("----------- not Hack --------------");
		return new List<Card>();
		
		
	}

	/// <summary>
	/// Returns the first totalOfKind equal cards, never a two. Returns an empty list when the
	/// input is too short and null when no set exists.
	/// </summary>
	protected static List<Card> getOnOfKind (List<Card> sortedCards, int totalOfKind)
	{
		// With totalOfKind 1 the first card is returned straight away, even a two, since the two
		// check only applies from the second card on.
		List<Card> kind = new List<Card> ();
		int size = sortedCards.Count;
		if (size < totalOfKind) {
			return kind;
		}
		Card card = sortedCards [0];
		int rank = card.getRank ();
		kind.Add (card);
		if (kind.Count == totalOfKind) {
			return kind;
		}
		for (int index = 1; index < size; index++) {
			card = sortedCards [index];
			if (card.getRank () == rank && card.getRank() != BaseCard.DEUCE) {
				kind.Add (card);
				if (kind.Count == totalOfKind) {
					return kind;
				}
			} else {
				kind.Clear ();
				kind.Add (card);
				rank = card.getRank ();
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first run of totalOfKind cards, skipping equal ranks and never appending a
	/// two. Returns null when no run exists or there are fewer than 3 cards.
	/// </summary>
	protected static List<Card> findStraight (List<Card> sortedCards, int totalOfKind)
	{
		// Unlike BotUtils.findStraight, a rank gap does not end the inner scan; non-matching cards
		// are just skipped. Example: ranks 3,3,4,5 with totalOfKind 3 give 3-4-5.
		int size = sortedCards.Count;
		if (size < 3) {
			return null;
		}
		int rank;
		Card tempCard;
		List<Card> kind = new List<Card> ();
		for (int i = 0; i < size; i++) {
			kind.Add (sortedCards [i]);
			rank = sortedCards [i].getRank ();
			for (int j = i + 1; j < size; j++) {
				tempCard = sortedCards [j];
				if (tempCard.getRank () != BaseCard.DEUCE && tempCard.getRank () == rank + 1) {
					kind.Add (tempCard);
					rank = tempCard.getRank ();
				} 
				if (kind.Count == totalOfKind) {
					return kind;
				}
			}
			if (kind.Count >= totalOfKind) {
				return kind;
			}
			kind.Clear ();
		}
		return null;
	}

}
