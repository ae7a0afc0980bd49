using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SouthernPoker;

/// <summary>
/// One seat: its hand, shown in cardGrid, its score and its icons. A bot picks its plays through
/// BotExecutes at its aggression level.
/// </summary>
public class Player : MonoBehaviour
{
    public bool isBot;
    public int score;
    public AggressionBot aggression;
    public UIGrid cardGrid;
    public GameObject passIcon, fireIcon, bao1Icon, xamIcon;
    public UILabel newsLabel;

    public bool IsPassTurn { get; set; }

    private List<Card> cardList = new List<Card>();
    private List<List<Card>> listXam = new List<List<Card>>();
    private bool isBao1Called;
    private string nickName;

    public List<Card> getCardList()
    {
        return cardList;
    }

    public void AddCard(Card card)
    {
        cardList.Add(card);
    }

    /// <summary>
    /// Shows a card of the hand in the seat, face up for a human.
    /// </summary>
    public void DealCard(Card card)
    {
        card.gameObject.SetActive(true);
        card.showCard(!isBot);
        cardGrid.AddChild(card.transform);
    }

    public void endDealCard()
    {
        afterSwitch();
        if (!isBot)
        {
            lockCards(false);
        }
    }

    /// <summary>
    /// Sorts the hand and lays it out again in that order.
    /// </summary>
    public void afterSwitch()
    {
        cardList.Sort(new CardCompare());
        cardGrid.sorting = UIGrid.Sorting.Custom;
        cardGrid.onCustomSort = Table.getInstance().Compare;
        cardGrid.Reposition();
    }

    public void lockCards(bool isLock)
    {
        foreach (Card card in cardList)
        {
            card.isLock = isLock;
        }
    }

    public void removeCard(Card card, AudioClip clip)
    {
        cardList.Remove(card);
        card.goToPot(clip);
    }

    public void removeCard(SimpleCard[] cards)
    {
        foreach (SimpleCard s in cards)
        {
            cardList.RemoveAll(c => c.getRank() == s.getRank() && c.getSuit() == s.getSuit());
        }
    }

    /// <summary>
    /// End of a round: the cards left are turned face up and locked. They stay in the hand, where
    /// the scoring counts them.
    /// </summary>
    public void resetCard()
    {
        playLastCards();
        lockCards(true);
    }

    public void Reset()
    {
        cardList.Clear();
        IsPassTurn = false;
        isBao1Called = false;
        enablePassIcon(false);
        enableFireIcon(false);
        bao1Icon.SetActive(false);
        xamIcon.SetActive(false);
        clearListXamGroup();
    }

    public void enablePassIcon(bool enable)
    {
        passIcon.SetActive(enable);
    }

    public void enableFireIcon(bool enable)
    {
        fireIcon.SetActive(enable);
    }

    public void bao1()
    {
        isBao1Called = true;
        bao1Icon.SetActive(true);
    }

    public bool isBao1()
    {
        return isBao1Called;
    }

    public void baoXam()
    {
        xamIcon.SetActive(true);
    }

    public List<List<Card>> getListXam()
    {
        return listXam;
    }

    public void setListXamGroup(List<List<Card>> list)
    {
        listXam = list;
    }

    public void clearListXamGroup()
    {
        listXam.Clear();
    }

    public void KillDeuce()
    {
        newsLabel.text = "chop";
    }

    public void FailKillDeuce()
    {
        newsLabel.text = "chopped";
    }

    /// <summary>
    /// heavy marks a loss of 10 or more, or a penalty.
    /// </summary>
    public IEnumerator loose(int point, bool heavy)
    {
        score -= point;
        newsLabel.text = "-" + point + (heavy ? " heavy" : string.Empty);
        CacheUtils.saveScore(new Player[] { this });
        yield break;
    }

    public IEnumerator win(int point)
    {
        score += point;
        newsLabel.text = "+" + point;
        CacheUtils.saveScore(new Player[] { this });
        yield break;
    }

    public void playLastCards()
    {
        foreach (Card card in cardList)
        {
            card.showCard(true);
        }
    }

    public void goToPotClick()
    {
        cardGrid.Reposition();
    }

    public void passClick()
    {
        foreach (Card card in cardList)
        {
            card.unselectCard();
        }
    }

    public string getNickName()
    {
        return string.IsNullOrEmpty(nickName) ? name : nickName;
    }

    public void setNickName(string nickName)
    {
        this.nickName = nickName;
    }

    /// <summary>
    /// The hand becomes these cards, moved into this seat.
    /// </summary>
    public void switchFakeCards(List<Card> cards)
    {
        cardList = new List<Card>(cards);
        foreach (Card card in cardList)
        {
            DealCard(card);
        }
    }

    /// <summary>
    /// The bot's play. Levels no1 to no3 give 50, 100 and 150, each past the next threshold that
    /// BotExecutes tests. In fake mode a free lead, or four cards against a single two, first try
    /// FakeBotExecutes. BotExecutes gets a copy of the hand, since it edits and may return the list
    /// it is given.
    /// </summary>
    public List<Card> genarateCardList(EvalueResult evalueResult, Player oldPlayer, Player nextPlayer, bool isHasBaoXam)
    {
        if (Table.getInstance().isValidFake() && MainMenu.isUseFakeCard())
        {
            bool forceFourOfKind = evalueResult != null && cardList.Count == 4
                && evalueResult.getHandValueType() == PokerHandType.HangRac
                && evalueResult.getSimpleCards().Length == 1
                && evalueResult.getSimpleCards()[0].getRank() == CardRank.TWO;
            if (evalueResult == null || forceFourOfKind)
            {
                List<Card> fakeCards = FakeBotExecutes.randomHighCard(new List<Card>(cardList), forceFourOfKind, this);
                if (fakeCards.Count > 0)
                {
                    return fakeCards;
                }
            }
        }
        return BotExecutes.getCards(name, new List<Card>(cardList), evalueResult,
            ((int)aggression + 1) * 50, oldPlayer, this, nextPlayer, isHasBaoXam);
    }
}
