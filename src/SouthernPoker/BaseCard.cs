/*
 * Stores a card as a rank index and a suit index into the symbol tables, and converts it to and
 * from text and number forms. Ranks run from THREE at 0 up to DEUCE at 12. Suits run from SPADES
 * at 0 to HEARTS at 3. init must get values in these ranges before toString, toCacheString or
 * getScore index the arrays. hashCode and compareTo order cards by rank first, then by suit.
 */
using System;
using Random = System.Random;
using UnityEngine;

namespace SouthernPoker
{
	public class BaseCard : MonoBehaviour
	{
		public const string RANK = "c-rank";
		public const string SUIT = "c-suit";
		public const int NO_OF_RANKS = 13;
		public const int NO_OF_SUITS = 4;
		public const int DEUCE = 12;
		public const int ACE = 11;
		public const int KING = 10;
		public const int QUEEN = 9;
		public const int JACK = 8;
		public const int TEN = 7;
		public const int NINE = 6;
		public const int EIGHT = 5;
		public const int SEVEN = 4;
		public const int SIX = 3;
		public const int FIVE = 2;
		public const int FOUR = 1;
		public const int THREE = 0;
		public const int SPADES = 0;
		public const int CLUBS = 1;
		public const int DIAMONDS = 2;
		public const int HEARTS = 3;

		public static string[] RANK_SYMBOLS = {"3", "4", "5", "6", "7", "8", "9", "T", "J", "Q", "K", "A", "2"};
		public static char[] SUIT_SYMBOLS = {'s', 'c', 'd', 'h'};
		protected static string[] RANK_TEXTUTE_SYMBOLS = {"3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "1", "2"};
		protected static char[] SUIT_TEXTURE_SYMBOLS = {'d', 'c', 'a', 'b'};
		public string nameCard;

		private int rank;
		private int suit;
		
		public void init( int suit, int rank ) {
			this.suit = suit;
			this.rank = rank;
			nameCard = toString();
		}

		public int getSuit() {
			return suit;
		}

		public int getRank() {
			return rank;
		}


		/// <summary>
		/// Ace gives 0 and deuce gives 1, while 3 to King give their face value. For example, ACE
		/// 11 gives 11-11=0, DEUCE 12 gives 1, THREE 0 gives 0+2=2, and KING 10 gives 12.
		/// </summary>
		public int getRankA2() {
			int numberPlay = 0;
			if (rank >= ACE) {
				numberPlay = rank - ACE;
			} else {
				numberPlay = rank + 2;
			}
			return numberPlay;
		}
		
		/// <summary>
		/// Returns the index of the symbol, so "T" gives 7. An unknown symbol is logged and gives
		/// -1.
		/// </summary>
		public static int GetRankBySymbol(string symbol) {
			for (int i = 0; i < RANK_SYMBOLS.Length; i++) {
				if (RANK_SYMBOLS[i].Equals (symbol)) {
					return i;
				}
			}	
			Debug.LogError ("not found rank by "+ symbol);
			return -1;
		}
		public static int GetSuitBySymbol(string symbol) {

			for (int i = 0; i < SUIT_SYMBOLS.Length; i++) {
				// Each suit char is compared as a one-character string, so "h" gives 3.
				if (SUIT_SYMBOLS[i].ToString ().Equals (symbol)) {
					return i;
				}
			}
			Debug.LogError ("not found suit by "+ symbol);

			return -1;
		} 

		public string toString() {
			return RANK_SYMBOLS[rank] + "-" + SUIT_SYMBOLS[suit];
		}

		public string toCacheString() {
			return RANK_SYMBOLS[rank] + string.Empty + SUIT_SYMBOLS[suit];
		}

		/// <summary>
		/// For valid cards this is unique within 0..51. For example, king of hearts is 10*4+3=43.
		/// </summary>
		public int hashCode() {
			return rank*4 + suit;
		}

		public int compareTo( Card card ) {
			int myHash = hashCode();
			int cardHash = card.hashCode();
			if( myHash < cardHash ) {return -1;}
			else if( myHash > cardHash ) {return 1;}
			else {return 0;}
		}


		public string toStringNumber() {
			return rank + "-" + suit;
		}

		/// <summary>
		/// Parses the "rank-suit" form made by toStringNumber. If a part is missing or not a
		/// number, the error is logged and the card stays unchanged, because the fields are only
		/// set after both parses succeed.
		/// </summary>
		public void convertJackpot(string str) {
			string[] constr = str.Split('-');
			int rankData = rank;
			int suitData = suit;
			try{
				rankData = int.Parse(constr[0]);
				suitData = int.Parse(constr[1]);
			}catch(Exception e){
				Debug.Log(e.Message);
				return;
			}
			rank = rankData;
			suit = suitData;
		}

		/// <summary>
		/// Uses the texture rank number, except that ace's "1" becomes 15. For example, KING gives
		/// 13, ACE gives 15 and DEUCE gives 2.
		/// </summary>
		public int getScore(){
			string rankString = RANK_TEXTUTE_SYMBOLS[rank];
			if(rankString == "1")
				rankString = "15";
			return int.Parse(rankString);
		}

	}
}
