/*
 * Keeps play statistics and a snapshot of a round in PlayerPrefs so the round can be restored
 * later. save stores scores under player names, calls removeCard with the last play's cards on
 * every active player, and stores the last play, the actor, the focus player and the hands of
 * players still in the turn. getPlayer and the getters read these back, and getPlayer deals the
 * cached cards again from a reset deck. The played and won counters are kept separately and feed
 * getURL and hasCache. save and getPlayer catch and log any exception, so a failure leaves
 * whatever keys were already written.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SouthernPoker;

public class CacheUtils {


    private const string POSITION = "p1-pos";
    private const string PLAYER_FOCUS_NAME = "p1-focus-name";
    private const string ACTOR_NAME = "p1-actor-name";
    private const string EVALUE = "p1-evalue";
    private const string PLAYER = "p1-info";

    //score
    private const string TOTAL_PLAYED = "p1-played";
    private const string TOTAL_WON = "p1-won";

    public static void plusTotalPlayed() {
        PlayerPrefs.SetInt(TOTAL_PLAYED, PlayerPrefs.GetInt(TOTAL_PLAYED, 0) + 1);
    }

    public static void plusTotalWon() {
        PlayerPrefs.SetInt(TOTAL_WON, PlayerPrefs.GetInt(TOTAL_WON, 0) + 1);
    }

    public static int getWon() {
        return PlayerPrefs.GetInt(TOTAL_WON, 0);
    }

    public static int getPlayed() {
        return PlayerPrefs.GetInt(TOTAL_PLAYED, 0);
    }

    /// <summary>
    /// Builds a query string from both counters, the device identifier, the version code and the
    /// device type, with no leading separator.
    /// </summary>
    public static string getURL() {
        return "played=" + getPlayed() + "&won=" + getWon() + "&uid=" + SystemInfo.deviceUniqueIdentifier 
           + "&version=" + VelroRoAPI.getVersionCode() + "&device=" + MainMenu.getDeviceType();
    }

    /// <summary>
    /// Clears only the last play, the saved hands and the actor name; position, focus name, scores
    /// and counters stay stored.
    /// </summary>
    public static void Delete() {
        PlayerPrefs.DeleteKey(EVALUE);
        PlayerPrefs.DeleteKey(PLAYER);
        PlayerPrefs.DeleteKey(ACTOR_NAME);
    }

    public static void deleteScore(Player[] list) {
        if (list == null || list.Length < 1) {
            return;
        }
        Debug.Log("Delete cache");
        foreach (Player p in list) {
            if (!string.IsNullOrEmpty(p.name)) {
                PlayerPrefs.DeleteKey(p.name);
            }
        }
    }

    public static void saveScore(Player[] list) {
        if (list == null || list.Length < 1) {
            return;
        }
        foreach (Player p in list) {
            // A player with a null or empty name is skipped, because the name itself is the key.
            if (!string.IsNullOrEmpty(p.name)) {
                PlayerPrefs.SetInt(p.name, p.score);
            }
        }
    }

    /// <summary>
    /// True once plusTotalPlayed has run on this device; it does not check that a round snapshot
    /// exists.
    /// </summary>
    public static bool hasCache() {
        return PlayerPrefs.GetInt(TOTAL_PLAYED, 0) > 0;
    }

    public static void save(Player[] actives, List<Player> hasTurnPlayers, 
        Player actor, EvalueResult evalue, int actorPositon, Player hasFocusPlayer) {
        try {
            string playerInfo = string.Empty;
            int actorPosition = 0;

            // With a null actor and an empty hasTurnPlayers, this indexing throws, and the catch
            // logs it before any key is written.
            if (actor == null) {
                actor = hasTurnPlayers[0];
            }

            for (int i = 0; i < actives.Length; i++)
            {
                Player p = actives[i];

                if (!string.IsNullOrEmpty(p.name))
                {
                    PlayerPrefs.SetInt(p.name, p.score);
                }

                if (evalue != null)
                {
                    // Runs before the hand is serialized below, so the stored hand reflects
                    // removeCard having been called with the last play's cards.
                    p.removeCard(evalue.getSimpleCards());
                }

                if (hasTurnPlayers.Contains(p))
                {
                    playerInfo += getPlayerInfo(p, i) + "@";
                }
                if (actor == p)
                {
                    // An index into actives, the same seat numbering that getPlayerInfo writes; if
                    // the actor is not found, 0 is stored.
                    actorPosition = i;
                }
            }

            if (evalue != null)
            {
                PlayerPrefs.SetString(EVALUE, evalue.toCacheString());
            }
            else {
                Debug.Log("EvalueResult is null for caching");
            }
            
            if(hasFocusPlayer != null) {
            	PlayerPrefs.SetString(PLAYER_FOCUS_NAME, hasFocusPlayer.getNickName());
            }
            
            PlayerPrefs.SetInt(POSITION, actorPosition);
            PlayerPrefs.SetString(ACTOR_NAME, actor.getNickName());

            // Drops the trailing '@'. If no active player is in hasTurnPlayers, the string is
            // empty and Substring throws. PLAYER then keeps its old value, while the keys above
            // are already updated.
            PlayerPrefs.SetString(PLAYER, playerInfo.Substring(0, playerInfo.Length - 1));
        } catch (Exception e) {
            Debug.LogError(e);
        }
    }

    public static string getActorName() {
        return PlayerPrefs.GetString(ACTOR_NAME);
    }


    public static string getHasFocusPlayerName() {
        return PlayerPrefs.GetString(PLAYER_FOCUS_NAME);
    }

    public static int getActorPosition() {
        return PlayerPrefs.GetInt(POSITION, 0);
    }
    public static EvalueResult getEvalueResult() {
        string data = PlayerPrefs.GetString(EVALUE);
        if (string.IsNullOrEmpty(data)) {
            Debug.Log("------ EvalueResult from cache is null------ ");
            return null;
        }
        EvalueResult evalue = new EvalueResult(data);
        Debug.Log("EvalueResult from cache: " + evalue.getHandValueType() + " | cards: " + evalue.getSimpleCards().Length);
        return evalue;
    }

    /// <summary>
    /// Produces index,nickname,IsPassTurn,cards with the card codes joined by '-'; a player with no
    /// cards ends with an empty fourth field.
    /// </summary>
    private static string getPlayerInfo(Player p, int i) {
        string playerInfo = i + "," + p.getNickName() + "," + p.IsPassTurn + string.Empty;
        string cardInfo = string.Empty;
        
        foreach (Card c in p.getCardList()) {
            cardInfo += c.toCacheString() + "-";
        }
        
        if (cardInfo.Length > 1) {
            return playerInfo + "," + cardInfo.Substring(0, cardInfo.Length - 1);
        }
        return playerInfo + "," + cardInfo;
    }

	/// <summary>
	/// Restores seats in cache order. Each entry's index picks the Player in activePlayer, whose
	/// nickname and pass flag are overwritten. Its cards are then dealt from the freshly reset
	/// deck, read from the first two characters of each code as rank and suit symbols, and locked.
	/// An entry with an empty card field throws on cStr[0]; the catch logs it and returns the
	/// players restored so far.
	/// </summary>
	public static List<Player> getPlayer(Player[] activePlayer, Deck deck) {
		List<Player> list = new List<Player>();
		try {
			string data = PlayerPrefs.GetString(PLAYER);
			if (string.IsNullOrEmpty(data)) {
				return list;
			}
			Debug.Log("Cache: " + data);
			string[] players = data.Split('@');
            deck.reset();
            
			foreach (string p in players) {
				string[] pData = p.Trim().Split(',');
				int i = int.Parse(pData[0].Trim());
                Player player = activePlayer[i];
                
				string nickName = pData[1].Trim();
                player.setNickName(nickName);
				
                player.IsPassTurn = bool.Parse(pData[2].Trim());
                string[] cardStrs = pData[3].Trim().Split('-');

                Debug.Log("deal from cache - " + nickName + " | player.score: " + player.score);
                
                foreach (string cStr in cardStrs) {
                    player.AddCard(deck.deal(BaseCard.GetRankBySymbol(cStr[0]+""), BaseCard.GetSuitBySymbol(cStr[1]+"")));
                }
                player.lockCards(true);
				
                list.Add(player);
			}
		} catch (Exception e) {
			Debug.LogError(e);
		}
		return list;
	}
}
