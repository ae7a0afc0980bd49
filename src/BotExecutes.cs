/*
 * Chooses the cards a bot plays, either to lead or to beat the combination an EvalueResult
 * describes. getCards asks getCardList for a play on a copy of the hand and may override it;
 * getCardList sorts the hand and routes by hand type to randomXamGroup, randomHighCard or an
 * Execute method built on BotUtils helpers. Several methods remove cards from the list they
 * receive, so the caller's hand list can change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SouthernPoker;

public class BotExecutes : BotUtils {
	
	/// <summary>
	/// The first choice stands unless it would leave 1 to 4 cards, all twos. Example: if [5, 2, 2]
	/// gives [5], the rest [2, 2] is used instead, as a lead when evalueResult is null or run
	/// through the Execute method for its type.
	/// </summary>
	public static List<Card> getCards (string botname, List<Card> sortedCards,
	                                   EvalueResult evalueResult, int aggression, 
	                                   Player oldPlayer, Player actor, Player nextPlayer, bool isHasBaoXam)
	{
		int oldCardSize = sortedCards.Count;
		List<Card> orgSortedList = getCardList(new List<Card> (sortedCards), evalueResult, aggression, oldPlayer, actor, nextPlayer, isHasBaoXam);
		bool willDuesFormal = true; //Danh 2 khi khon hon 4 la da het
		if (orgSortedList.Count > 0 && oldCardSize - orgSortedList.Count <= 4 && oldCardSize - orgSortedList.Count > 0) {
			
			foreach (Card card in orgSortedList) {
				// Changes the caller's list: the chosen cards are removed, leaving what would
				// remain.
				sortedCards.Remove(card);
			}
			foreach (Card nextCard in sortedCards) {
				if (nextCard.getRank() != CardRank.TWO) {
					willDuesFormal = false;
				}
			}
			
			if (willDuesFormal) {
				Debug.Log ("---------------------phai danh 2 thoi -------------- " + (evalueResult == null));
				if (evalueResult == null) {
					return sortedCards;
				}
				// For a straight or any other type without a branch here, the code falls through
				// to the empty list at the end.
				int type = evalueResult.getHandValueType ();
				if (type == EvalueResult.HIGH_CARD) {
					return highCardExecute (sortedCards, evalueResult.getSimpleCards (),
					                         aggression, oldPlayer, actor, nextPlayer.isBao1 (), isHasBaoXam);
				} else if (type == EvalueResult.ONE_PAIR) {
					return onePairExecute (sortedCards, evalueResult.getSimpleCards (), aggression, oldPlayer, actor, isHasBaoXam);
				} else if (type == EvalueResult.ONE_THREE_OF_KIND) {
					return oneThreeOfKindExecute (sortedCards, evalueResult.getSimpleCards (), aggression, isHasBaoXam);
				} else if (type == EvalueResult.FOUR_OF_KIND) {
					return fourOfKindExecute (sortedCards, evalueResult.getSimpleCards (), aggression, oldPlayer, actor, isHasBaoXam);
				}
			}
		} else {
			willDuesFormal = false;
		}
		
		// False when the first choice is empty, plays the whole hand, leaves over 4 cards or
		// leaves a non-two.
		if (!willDuesFormal ) {
			return orgSortedList;
		}
		
		return new List<Card>();
		
	}
	
	public static List<Card> getCardList (List<Card> sortedCards,
	                                      EvalueResult evalueResult, int aggression, 
	                                      Player oldPlayer , Player actor, Player nextPlayer, bool isHasBaoXam)
	{
		if (sortedCards.Count < 1) {
			return new List<Card>();
		}
		
		// Sorts in place; later code reads positions in this order, such as index 0 and the last
		// index.
		sortedCards.Sort(new CardCompare ());

		if (evalueResult == null) {

			// With nothing to beat, a bot with groups from getListXam leads one, which is removed
			// from that list.
			if (actor.isBot && actor.getListXam() != null && actor.getListXam().Count > 0) {

				return randomXamGroup(actor.getListXam());
			}

			return randomHighCard(sortedCards, aggression, nextPlayer.isBao1());
		}
		
		int type = evalueResult.getHandValueType ();
		SimpleCard[] simpleCards = evalueResult.getSimpleCards ();
		if (type == EvalueResult.HIGH_CARD) {
			return highCardExecute (sortedCards, simpleCards, aggression, oldPlayer, actor, 
			                        nextPlayer.isBao1(), isHasBaoXam);
		} else if (type == EvalueResult.ONE_PAIR) {
			return onePairExecute (sortedCards, simpleCards, aggression, oldPlayer, actor, isHasBaoXam);
		} else if (type == EvalueResult.ONE_THREE_OF_KIND) {
			return oneThreeOfKindExecute (sortedCards, simpleCards, aggression, isHasBaoXam);
		} else if (type == EvalueResult.FOUR_OF_KIND) {
			return fourOfKindExecute (sortedCards, simpleCards, aggression, oldPlayer, actor, isHasBaoXam);
		} else if (type == EvalueResult.STRAINGHT) {
			
			return findStraight (sortedCards, simpleCards, aggression, isHasBaoXam); 
		}
		
		return new List<Card>();
	}
	
	
	/// <summary>
	/// Range with int arguments excludes its maximum, so an index from 0 to count-1 is picked;
	/// removing the group keeps it from being led twice.
	/// </summary>
	static List<Card> randomXamGroup(List<List<Card>> list){

		int count = list.Count;
		if (count == 0) {
			return new List<Card>();
		}
		int rd = 0;
		if (count == 1) {
			rd = 0;
		} else {
			rd = UnityEngine.Random.Range(0, count);
		}
		List<Card> cards = list[rd];
		list.Remove(cards);
		return cards;
	}
	
	
	/// <summary>
	/// Preference runs quads, straights, triples, pairs, then one card. A quad not led is removed
	/// from sortedCards so later groups are built without it.
	/// </summary>
	public static List<Card> randomHighCard (List<Card> sortedCards, int aggression, bool isNextBao1) {
		int cardSize = sortedCards.Count;
		List<Card> returnCards = new List<Card>();
		if (cardSize < 1) {
			return returnCards;
		}
		
		Card minCard = sortedCards [0];
		List<Card> quadCards = getOnOfKind (sortedCards, -1, -1, 4, aggression, false);
		// Example: with 5 cards and a quad, the quad leads at once; with 8 cards at aggression 100
		// it is set aside.
		if (aggression >= 150 || cardSize < 6) {
			if (quadCards.Count > 0) {
				return quadCards;
			}
		}
		
		foreach (Card card in quadCards) {
			sortedCards.Remove(card);
		}
		
		
		List<List<Card>> straights = randomStraight (sortedCards);
		if (straights.Count > 0) {
			// With more than 5 cards left, only a straight whose first card is below a seven
			// leads. With 5 or fewer, the first straight found leads.
			if (sortedCards.Count > 5) {
				foreach (List<Card> straight in straights) {
					if (straight.Count > 0 && straight[0].getRank() < BaseCard.SEVEN) {
						return straight;
					}
				}
				
				
				Debug.Log ("-------------------sanh cao hon 10");
			}else {
				return straights[0];
			}
			
		} else {
			Debug.Log ("-------------------chang co sanh nao ca");
		}
		
		
		
		
		List<Card> triCards = getOnOfKind (sortedCards, -1, -1, 3, aggression, false);
		if (triCards.Count > 0) {
			// A triple leads if it holds the card getThreeSpade finds, ranks below a jack or
			// aggression is at least 150.
			if (getThreeSpade (triCards) != null || triCards[0].getRank() < CardRank.JACK
			    ||aggression >= 150) {
				return triCards;
			}
		}
		
		List<Card> pairCards = getOnOfKind (sortedCards, -1, -1, 2, aggression, false);
		if (pairCards.Count > 0) {
			if (getThreeSpade (pairCards) != null || pairCards[0].getRank() < CardRank.JACK
			    || aggression >= 150) {
				return pairCards;
			}
		}
		
		
		// With fewer than 5 cards a triple rejected above still leads; cardSize includes any quad
		// set aside.
		if (triCards.Count > 0 && cardSize < 5) {
			return triCards;
		}
		
		
		if (quadCards.Count > 0 && cardSize < 6) {
			return quadCards;
		}
		
		
		// cardSize is the hand size before quads were removed. A pair still leads with at most 3
		// cards, at a queen or lower, or below the highest remaining card.
		if (pairCards.Count > 0 && cardSize < 6) {
			if (cardSize <= 3) {
				return pairCards;
			}
			
			List<Card> subCard = sub (sortedCards, pairCards);
			int count = isHasSameKind (subCard, 0);
			bool isOk = false;
			if (count >= subCard.Count-1) {
				isOk = true;
			}
			if (pairCards[0].getRank() <= BaseCard.QUEEN) {
				isOk = true;
			}
			if (pairCards[0].getRank() < subCard[subCard.Count - 1].getRank()) {
				isOk = true;
			}
			
			if (isOk) {
				return pairCards;
			}
		} 
		
		
		// When isBao1 holds for the next player, the lead is the last card in sorted order instead
		// of index 0.
		if (isNextBao1) {
			List<Card> nCards = new List<Card>();
			
			nCards.Add(sortedCards[sortedCards.Count-1]);
			return nCards;
		}
		
		if (sortedCards.Count > 0) {
			returnCards.Clear();
			returnCards.Add(sortedCards [0]);
			return returnCards;
		}
		
		// Reached only when sortedCards is empty, such as after quad removal took every card;
		// minCard was read before that.
		returnCards.Clear ();
		returnCards.Add (minCard);
		return returnCards;
		
	}
	
	
	/// <summary>
	/// The three group methods pass only the first target card's rank and suit plus the group size,
	/// 4, 3 or 2.
	/// </summary>
	public static List<Card> fourOfKindExecute (List<Card> sortedCards, SimpleCard[] simpleCards,
	                                            int aggression, Player oldPlayer, Player actor, bool isHasBaoXam) {
		return executePairCard (sortedCards, simpleCards [0].getRank (), simpleCards [0].getSuit (), 
		                        4, aggression, isHasBaoXam);
	}
	
	
	public static List<Card> oneThreeOfKindExecute (List<Card> sortedCards, SimpleCard[] simpleCards,
	                                                 int aggression, 
	                                                 bool isHasBaoXam) {
		return executePairCard (sortedCards, simpleCards [0].getRank (), simpleCards [0].getSuit (), 
		                        3, aggression, isHasBaoXam);
	}
	
	
	public static List<Card> onePairExecute (List<Card> sortedCards, SimpleCard[] simpleCards,
	                                         int aggression, 
	                                       Player oldPlayer, Player actor, bool isHasBaoXam) {
		return executePairCard (sortedCards, simpleCards [0].getRank (), simpleCards [0].getSuit (), 
		                        2, aggression, isHasBaoXam);
	}
	
	
	
	public static List<Card> executePairCard (List<Card> sortedCards,
	                                          int rank, int suit,
	                                          int total, int aggression, bool isHasBaoXam) {
		List<Card> orgReturn = getOnOfKind (sortedCards, rank, suit, total, aggression, isHasBaoXam);
		
		// The group from getOnOfKind is returned at once when aggression is over 100, the target
		// rank is TWO or isHasBaoXam is set.
		if (aggression > 100 || rank == CardRank.TWO || isHasBaoXam) {
			if (orgReturn.Count > 0) {
				return orgReturn;
			}
		}
		
		// A group above a queen is taken out of sortedCards; it stands if the rest still evaluates
		// to a combination.
		if (orgReturn.Count > 0 && orgReturn [0].getRank () > BaseCard.QUEEN) {
			foreach (Card card in orgReturn) {
				sortedCards.Remove(card);
			}
			if (HandEvaluator.getEvalueCard (sortedCards) != null) {
				return orgReturn;
			}
			
			// A group of twos is withheld, by returning the emptied list, when the rest forms no
			// combination.
			if (orgReturn [0].getRank () == CardRank.TWO) {
				orgReturn.Clear();
				return orgReturn;
			}

			if (UnityEngine.Random.value > 0.5f) {
				return orgReturn;
			}
		}
		return orgReturn;
	}
	
	/// <summary>
	/// Responds to a HIGH_CARD target, trying in turn getHighesCard, a full-hand getHighCard, a
	/// lone two, a quad against a two, then getHighCard on the cards left after quads and straights
	/// are set aside.
	/// </summary>
	public static List<Card> highCardExecute (List<Card> sortedCards, SimpleCard[] simpleCards, int aggression, 
	                                          Player oldPlayer, Player actor, bool isNextBao1, bool isHasBaoXam) {
		
	
		int oldCount = sortedCards.Count;
		if (isNextBao1 || isHasBaoXam) {
			if (oldCount > 0 && simpleCards.Length == 1) {
				return getHighesCard (sortedCards, simpleCards [0].getRank (), simpleCards [0].getSuit (), aggression);
			}
		} 
		
	
		// At aggression 150 or more, or when the card to beat is an ace, the full hand is
		// searched without holding groups back.
		if (aggression >= 150 || simpleCards[0].getRank() == BaseCard.ACE) {
			if (simpleCards.Length == 1) {
				return getHighCard (sortedCards, simpleCards [0].getRank (), simpleCards [0].getSuit (), aggression);
			}
		}
		
		Card deuceCard = null;
		List<Card> nDeuce = new List<Card>();
		
		// deuceCard ends as the last two in sorted order; nDeuce holds every other card.
		foreach (Card card in sortedCards) {
			if (card.getRank() == CardRank.TWO) {
				deuceCard = card;
			} else {
				nDeuce.Add(card);
			}
		}
		
		if (deuceCard != null) {
			EvalueResult evalueResult = HandEvaluator.getEvalueCard(nDeuce);
			// The two is played alone if the hand is just 2 cards or the non-twos form at least a
			// pair type, provided its rank beats the target's.
			if (oldCount == 2 || (evalueResult != null && evalueResult.getHandValueType() >= EvalueResult.ONE_PAIR)) {
				if (deuceCard.getRank() > simpleCards [0].getRank ()) {
					nDeuce.Clear();
					nDeuce.Add(deuceCard);
					return nDeuce;
				}
			} 
		}

		List<Card> sortedCardsTmp = new List<Card>(sortedCards);

		List<Card> quadCards = getOnOfKind (sortedCards, -1, -1, 4, aggression, false);

		bool willBao = simpleCards[0].getRank() == CardRank.TWO;
		// Against a two, a quad is played and both players are told through KillDeuce and
		// FailKillDeuce.
		if (willBao && quadCards.Count > 0) {
			actor.KillDeuce ();
			oldPlayer.FailKillDeuce ();
			return quadCards;
		}

		// A quad without twos is set aside so the first search cannot answer with one of its
		// cards.
		if (!hasCardRank(quadCards, CardRank.TWO)) {
			foreach (Card card in quadCards) {
				sortedCards.Remove(card);
			}
		}
		
		
		List<Card> returnCard = getHighCard (sortedCards,
		                                    simpleCards [0].getRank (),
		                                    simpleCards [0].getSuit (), aggression);

		// Above aggression 100 an empty answer is retried on sortedCardsTmp, the copy that still
		// has the quad.
		if (aggression > 100) {
			if (returnCard.Count == 0) {
				return getHighCard (sortedCardsTmp, simpleCards [0].getRank (),
				                    simpleCards [0].getSuit (), aggression);
				
			} else {
				return returnCard;
			}
		}

		if (returnCard.Count < 1) {
			return returnCard;
		}
		Card minCardInReturnCard = returnCard [0];
		// Cards of every straight found are removed and the search repeated; if that finds
		// nothing, the first answer is kept, so straights are protected only when another answer
		// exists.
		List<List<Card>> straights = randomStraight (sortedCards);
		if (straights.Count > 0) {
			foreach (List<Card> cards in straights) {
				foreach (Card card in cards) {
					sortedCards.Remove(card);
				}
			}
		}
		
		returnCard = getHighCard (sortedCards, simpleCards [0].getRank (), simpleCards [0].getSuit (), aggression);
		if (returnCard.Count == 0) {
			returnCard.Add (minCardInReturnCard);
		}

		return returnCard;
	}
	
}
