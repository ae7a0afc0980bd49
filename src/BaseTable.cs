using System.Collections.Generic;
using UnityEngine;
using SouthernPoker;

/// <summary>
/// The table's scene references and round state, and the deal: a saved round restored, or a fresh
/// one of 10 cards a seat.
/// </summary>
public class BaseTable : MonoBehaviour
{
    public const int CARDS_PER_PLAYER = 10;

    public GameObject potObject;
    public UIGrid potTempUIGrid;
    // Seat 0 is the human.
    public Player[] activePlayer;
    public UIButton playButton, passButton, xamReportButton, xamReportConfirmButton, noXamButton;
    public GameObject scoreBoard;
    public UILabel gameOverLabel;
    public DebugCards debugCards;

    public Deck deck;
    public UIGrid potUIGrid;
    public List<Player> hasTurnPlayers = new List<Player>();
    public List<Player> listWinner = new List<Player>();
    public List<Card> cardToPlayList = new List<Card>();
    public Player actor;
    public int actorPosition;
    public Player hasFocusPlayer;
    public Player baoXamPlayer;
    public EvalueResult evalueResult;
    public bool isNextTurn;

    public void enableActButton(bool play, bool pass)
    {
        playButton.gameObject.SetActive(play);
        passButton.gameObject.SetActive(pass);
    }

    public int getNumHasTurn()
    {
        int count = 0;
        foreach (Player p in hasTurnPlayers)
        {
            if (!p.IsPassTurn)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Returns true when a saved round was restored. Otherwise deals afresh: test mode gives the
    /// configured cards, fake mode gives one bot a preset strong hand, and the rest comes from the
    /// deck. The previous round's first winner leads, else seat 0.
    /// </summary>
    public bool initPlayerAndCardCache(Player firstWin)
    {
        if (SPConstant.RESUME)
        {
            List<Player> cached = CacheUtils.getPlayer(activePlayer, deck);
            if (cached.Count > 0)
            {
                hasTurnPlayers = cached;
                evalueResult = CacheUtils.getEvalueResult();
                actor = findByNickName(CacheUtils.getActorName());
                hasFocusPlayer = findByNickName(CacheUtils.getHasFocusPlayerName());
                actorPosition = CacheUtils.getActorPosition();
                return true;
            }
        }

        hasTurnPlayers = new List<Player>(activePlayer);
        if (SPConstant.DEBUG && SPConstant.useFixCards)
        {
            addCards(activePlayer[0], debugCards.dealList1(deck));
            addCards(activePlayer[1], debugCards.dealList2(deck));
            addCards(activePlayer[2], debugCards.dealList3(deck));
            addCards(activePlayer[3], debugCards.dealList4(deck));
        }
        else
        {
            if (Table.getInstance().isValidFake() && MainMenu.isUseFakeCard())
            {
                List<Player> bots = hasTurnPlayers.FindAll(p => p.isBot);
                Player bot = bots[Random.Range(0, bots.Count)];
                addCards(bot, BestCards.deal(deck, bot.name));
            }
            foreach (Player p in activePlayer)
            {
                while (p.getCardList().Count < CARDS_PER_PLAYER)
                {
                    p.AddCard(deck.deal());
                }
            }
        }
        evalueResult = null;
        actor = firstWin != null ? firstWin : activePlayer[0];
        actorPosition = hasTurnPlayers.IndexOf(actor);
        hasFocusPlayer = actor;
        return false;
    }

    private void addCards(Player player, List<Card> cards)
    {
        foreach (Card card in cards)
        {
            player.AddCard(card);
        }
    }

    private Player findByNickName(string nickName)
    {
        foreach (Player p in hasTurnPlayers)
        {
            if (p.getNickName() == nickName)
            {
                return p;
            }
        }
        return null;
    }
}
