/*
 * Gives debug helpers for a poker table. When userServer is set, Start loads config text from
 * SPConstant.URL_CONFIG before it starts the game. The dealList methods take fixed card lists from
 * SPConstant out of a deck, so hands can be tested.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SouthernPoker;


public class DebugCards : MonoBehaviour {

	public bool userServer;
	public Table table;

	void Start(){
		if(userServer)
			StartCoroutine(loadFromServer());
	}

	IEnumerator loadFromServer(){
		WWW www = new WWW(SPConstant.URL_CONFIG);
		yield return www;

		// If the request fails, SPConstant.DEBUG is turned off. If it works, the text goes to
		// MainMenu.paserData.
		if(!string.IsNullOrEmpty(www.error)){
			Debug.Log(www.error);
			SPConstant.DEBUG = false;
		}else{
			MainMenu.paserData(www.text);
		}
		// This runs after both branches, so the table starts with or without server config.
		StartCoroutine(table.GameStart(true));
	}
	public List<Card> dealList1(Deck deck){
		return dealList(deck, SPConstant.cardList1, "Deal card test 1");
	}
	public List<Card> dealList4(Deck deck){
		return dealList(deck, SPConstant.cardList4, "Deal card test 4");
	}
	public List<Card> dealList2(Deck deck){
		return dealList(deck, SPConstant.cardList2, "Deal card test 2");
	}
	public List<Card> dealList3(Deck deck){
		return dealList(deck, SPConstant.cardList3, "Deal card test 3");
	}
	private List<Card> dealList( Deck deck, List<SimpleCard> cardList, string message){
		List<Card> cards = new List<Card>();
		Card card;

		foreach (SimpleCard simple in cardList) {
			card = deck.deal (simple.getRank(), simple.getSuit());
			// A card the deck cannot deal is logged and skipped, so the returned list can be
			// shorter than cardList.
			if (card == null) {
				Debug.LogError(message + " error: "+ simple.getRank()+" | "+ simple.getSuit());
			} else {
				cards.Add (card);
			}
		}
		return cards;
	}
}
