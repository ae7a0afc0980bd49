/*
 * Runs one table of a turn-based card game on top of BaseTable. It deals hands, moves played cards
 * into two pot grids, decides when a game ends, scores it and then starts the next game. A turn is
 * requested by setting isNextTurn; Update sees the flag and starts waitAct, which plays a bot's
 * chosen cards or the human's selected cards, then either ends the game or calls rotateActor to
 * choose the next actor. The play, pass and Xam buttons feed the same flag, and ad callbacks only
 * raise flags that Update turns into banner moves or house ads. The state of the current game
 * (actor, actorPosition, hasTurnPlayers, hasFocusPlayer, evalueResult, baoXamPlayer) is shared by
 * these methods and saved through CacheUtils at the start of every turn.
 */
using SouthernPoker;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System.Linq;
using System;
using Random = System.Random;

public class Table : BaseTable

{
    [SerializeField]
    private ParticleSystem firework;

    [SerializeField]
    private UISprite volumeOn, volumeOff;

    [SerializeField]
    private AudioClip fireworkSound;
    
    [SerializeField]
    private Transform AppTopBanner,AppBottomBanner;

    [SerializeField]
    private AudioClip dealStartCardClip,goToPotClip;
        
    /// <summary>
    /// Delay before each bot move. It is read from SPConstant here and again in every GameStart, so
    /// the short delay set by Finish lasts only until the next game starts.
    /// </summary>
    float BotThingkingTime = SPConstant.BotThingkingTime;


    System.Random random = new System.Random();

    /// <summary>
    /// Static, so the value survives a reload of the table scene. Once it is true, loadAds no
    /// longer attaches banner handlers and only asks Update to move the banner transforms.
    /// </summary>
    public static bool AdsPostionHasChanged = false;

    [SerializeField]
    CustomAds CustomAds;
    /// <summary>
    /// Set in Awake. getInstance returns null before that.
    /// </summary>
    private static Table instance;
    /// <summary>
    /// Reset in Awake and updated by the three end-game methods. isValidFake compares it with
    /// MainMenu.totalLoseToFake().
    /// </summary>
    int totalLose = 0;

    public static Table getInstance()
    {
        return instance;
    }

    /// <summary>
    /// Returns the field itself, so callers see and share the live list of players still in the
    /// game.
    /// </summary>
    public List<Player> getHasTurnPlayers()
    {
        return hasTurnPlayers;
    }


    public void foundFourTest(int i)
    {
    }
    /// <summary>
    /// Sets the singleton, builds the deck and restores or clears scores before the first frame.
    /// When debugCards.userServer is false, the first game starts here with loadedServer true,
    /// which makes GameStart skip its server fetch.
    /// </summary>
    void Awake()
    {
        Debug.Log(" ---totalLoseToFake: " + MainMenu.totalLoseToFake());
        instance = this;
        totalLose = 0;
        setVolumeIcon();
       

        deck = new Deck(this);
        potUIGrid = potObject.GetComponent<UIGrid>();

        // On resume each player's score is read from PlayerPrefs under the player's name,
        // defaulting to 0. Otherwise stored scores are deleted, so the session starts from zero.
        if (SPConstant.RESUME)
        {
            foreach (Player player in activePlayer)
            {
                player.score =PlayerPrefs.GetInt(player.name,0);
            }
        }
        else
        {
            Debug.Log("begin delete score");
           CacheUtils.deleteScore( activePlayer);
        }
        if (!debugCards.userServer)
        {
            StartCoroutine(GameStart(true));
        }
       
    }

    // Use this for initialization
    void Start()
    {
        // The house ad is used when custom ads are enabled and its image is present. Otherwise the
        // network banner is loaded.
        if (SPConstant.isUseCustomAds() && SPConstant.IMG_POKER != null)
        {
            ShowCustomAds();
        }
        else
        {
            StartCoroutine(loadAds());
        }
    }

    /// <summary>
    /// Marks the ad position as changed, so Update moves the app banner on the next frame, and then
    /// activates the house ad object.
    /// </summary>
    private void ShowCustomAds()
    {
        ChangeAppPos();      
        CustomAds.gameObject.SetActive(true);
    }

    /// <summary>
    /// Handlers are attached to the shared banner only while AdsPostionHasChanged is false. After
    /// that, later loads just ask Update to move the banner transforms. Interstitials are requested
    /// in both cases. The coroutine yields nothing and finishes in one step.
    /// </summary>
    IEnumerator loadAds()
    {
        if (!AdsPostionHasChanged)
        {           
            if (MainMenu.getBannerView() != null)
            {
                // Called when an ad request has successfully loaded.
                MainMenu.getBannerView().AdLoaded += HandleAdLoaded;
                // Called when an ad request failed to load.
                MainMenu.getBannerView().AdFailedToLoad += HandleAdFailedToLoad;
                // Called when an ad is clicked.
                MainMenu.getBannerView().AdOpened += HandleAdOpened;
                // Called when the user is about to return to the app after an ad click.
                MainMenu.getBannerView().AdClosing += HandleAdClosing;
                // Called when the ad click caused the user to leave the application.
                MainMenu.getBannerView().AdClosed += HandleAdClosed;
                // Called when the user returned from the app after an ad click.
                MainMenu.getBannerView().AdLeftApplication += HandleAdLeftApplication;
                MainMenu.getBannerView().LoadAd(MainMenu.getAdRequest());
                MainMenu.showBannerAd();
            }
        }
        else
        {
            
            notifyUpdatePos = true;
        }
        MainMenu.loadInterAds();


        yield break;
    } 

    /// <summary>
    /// Both flags are written by ad callbacks and consumed once each by Update.
    /// </summary>
    bool notifyUpdatePos = false;
    bool notifyShowCustomAds = false;

 
    void Update()
    {    
        // Ad callbacks only set these flags. The house ad is shown and the banner transforms are
        // moved here, in Unity's frame loop.
        if (notifyShowCustomAds)
        {
            notifyShowCustomAds = false;
            ShowCustomAds();
        }
        if (notifyUpdatePos)
        {
            notifyUpdatePos = false;
            // Only the transform on the side where ads are placed is moved.
            if (SPConstant.isAdsTop)
            {
                AppTopBanner.localPosition = SPConstant.AppBannerTopPos;
            }
            else
            {              
                AppBottomBanner.localPosition = SPConstant.AppBannerBottomPos;
            }
        }

        if (isNextTurn)
        {
            // The flag is cleared before the coroutine starts, so one request launches exactly one
            // waitAct.
            isNextTurn = false;            
            StartCoroutine(waitAct());
        }
    }

    /// <summary>
    /// Returns true only when nobody has finished yet in this game and totalLose has reached the
    /// threshold. For example, with a threshold of 3, totalLose 2 gives false, while totalLose 3
    /// with an empty listWinner gives true.
    /// </summary>
    public bool isValidFake()
    {
        if (listWinner.Count >= 1 || totalLose < MainMenu.totalLoseToFake())
            return false;
        return true;
    }

    void ChangeAppPos()
    {
        AdsPostionHasChanged = true;
        notifyUpdatePos = true;
    }

    /// <summary>
    /// A loaded banner and an opened ad both lead to the app banner being moved.
    /// </summary>
    public void HandleAdLoaded(object sender, EventArgs args)
    {

        print("HandleAdLoaded event received.");

        ChangeAppPos();

    }

    /// <summary>
    /// args may be null, in which case the logged message stays empty.
    /// </summary>
    public void HandleAdFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
    {
        string s = string.Empty;
        if(args!=null)
            s = args.Message;
        print(
                "HandleFailedToReceiveAd event received with message: "+s);

        // If the network banner fails, the house ads are shown instead, from the frame loop.
        notifyShowCustomAds = true;
       
    }


    public void HandleAdOpened(object sender, EventArgs args)
    {
        print("HandleAdOpened event received");
        ChangeAppPos();
    }


    void HandleAdClosing(object sender, EventArgs args)

    {

        print("HandleAdClosing event received");

    }


    public void HandleAdClosed(object sender, EventArgs args)

    {

        print("HandleAdClosed event received");

    }


    public void HandleAdLeftApplication(object sender, EventArgs args)

    {

        print("HandleAdLeftApplication event received");

    }

    /// <summary>
    /// One complete turn. It saves state, finds the next and previous players with wraparound, lets
    /// a bot choose cards after its delay, and moves played cards into the pot or marks a pass. It
    /// then ends the game or rotates to the next actor. With four players and actorPosition 3, the
    /// next player is index 0. With actorPosition 0, the previous player is index 3.
    /// </summary>
    IEnumerator waitAct()
    {
        // State is saved as it stands before this move is made.
        CacheUtils.save(activePlayer, hasTurnPlayers, actor, evalueResult, actorPosition, hasFocusPlayer);

        int nextPosition = actorPosition + 1;
        if (nextPosition >= hasTurnPlayers.Count)
        {
            nextPosition = 0;
        }
        Player nextPlayer = hasTurnPlayers[nextPosition];

        int prevPosition = actorPosition - 1;
        if (prevPosition < 0)
        {
            prevPosition = (hasTurnPlayers.Count - 1);
        }
        Player prevPlayer = hasTurnPlayers[prevPosition];




        bool isEndGamePhatXam = false;

        actor.enablePassIcon(false);

        if (actor.isBot)
        {
            if (BotThingkingTime > 0)
                yield return new WaitForSeconds(BotThingkingTime);
            // The bot receives the hand to beat, and null in place of the focus player when it
            // played the last cards itself. It also receives the next player and whether anyone
            // has declared Xam.
            cardToPlayList = actor.genarateCardList(evalueResult, hasFocusPlayer == actor ? null : hasFocusPlayer, nextPlayer, baoXamPlayer != null);
        }
        // For a human, cardToPlayList and evalueResult were already filled by addCardToPlay and
        // playButtonClick. An empty list here means a pass.
        if (cardToPlayList.Count > 0)
        {

            hasFocusPlayer = actor;

            if (actor.isBot)
            {
                evalueResult = HandEvaluator.getEvalueCard(cardToPlayList);
            }

            SimpleCard[] simpleCards = evalueResult.getSimpleCards();
            System.Comparison<Transform> oldSort = potTempUIGrid.onCustomSort;
            // Runs of three or more cards whose first card ranks above the last are sorted with
            // CompareA2. All other plays are sorted with Compare.
            if (simpleCards != null
                && simpleCards.Length >= 3 && simpleCards[0].getRank() > simpleCards[simpleCards.Length - 1].getRank())
            {
                potTempUIGrid.onCustomSort = CompareA2; // call this method to sort the cards
            }
            else
            {
                potTempUIGrid.onCustomSort = Compare;
            }
            // The previous play is retired. Cards already in the main pot are hidden, and the temp
            // grid's cards are tinted gray, set to depth 1 and moved into the main pot, so the
            // temp grid is left free for the new play.
            List<Transform> potList = potUIGrid.GetChildList();
            for (int i = 0; i < potList.Count; ++i)
            {
                Transform t = potList[i];
                t.gameObject.SetActive(false);
            }

            List<Transform> potTempList = potTempUIGrid.GetChildList();
            for (int i = 0; i < potTempList.Count; ++i)
            {
                Transform t = potTempList[i];
                t.GetComponent<Card>().setDepth(1);
                t.GetComponent<Card>().colorTint(Color.gray);
                potUIGrid.AddChild(t);
            }
            potUIGrid.onCustomSort = oldSort;




            yield return new WaitForSeconds(0.1f);

            // Each card is shown face up and removed from the hand with its sound. It is added to
            // the temp grid 0.1 s later, so the cards arrive one by one.
            foreach (Card card in cardToPlayList)
            {
                card.gameObject.SetActive(true);
                card.showCard(true);
                actor.removeCard(card,goToPotClip);
                yield return new WaitForSeconds(0.1f);
                potTempUIGrid.AddChild(card.transform);
            }
            clearCardToPlay();
            potUIGrid.Reposition();
            potTempUIGrid.Reposition();
            actor.goToPotClick();

            // When someone has declared Xam and a different player lands a play, the game ends as
            // a broken Xam.
            if (baoXamPlayer != null && actor != baoXamPlayer)
            {
                isEndGamePhatXam = true;
            }
        }
        else
        {
            //pass turn
            actor.IsPassTurn = true;
            actor.enablePassIcon(true);
            yield return new WaitForSeconds(0.3f);
        }

        // When one card is left, the actor makes the one-card announcement.
        if (actor.getCardList().Count == 1)
        {
            actor.bao1();
        }

        // The game ends when the actor has emptied the hand or has just beaten a declared Xam.
        if (actor.getCardList().Count == 0 || isEndGamePhatXam)
        {

            //Finish game
            if (actorPosition >= 0)
            {
                actorPosition--;
            }
            else if (actorPosition == hasTurnPlayers.Count - 1)
            {
                actorPosition = 0;
            }



            Debug.Log("---------------winner: " + actor.name + " ----------------");
            hasTurnPlayers.Remove(actor);
            listWinner.Add(actor);
            actor.playLastCards();
            // Fireworks play only for a human winner while more than one player is still in
            // hasTurnPlayers.
            if (hasTurnPlayers.Count>1 && !actor.isBot)
            {
                firework.Play();
                NGUITools.PlaySound(fireworkSound, 0.5f, 0.5f);// volume 
            }
            if (!actor.isBot)
            {
                MainMenu.actionUtils("win");
            }
            else
            {
                MainMenu.actionUtils("botwin");
            }

            // Set when the last play was a single loose card, the main pot grid holds one card,
            // the actor had announced one card left, and the previous player holds a higher rank.
            // In that case the previous player pays for everyone in gameOver.
            bool isPhatBao1 = false;
            if (evalueResult != null && evalueResult.getHandValueType() == PokerHandType.HangRac
                 && evalueResult.getSimpleCards().Length == 1)
            {


                List<Transform> potList = potUIGrid.GetChildList();
                if (potList.Count == 1)
                {
                    Transform t = potList[0];
                    Card c = t.GetComponent<Card>();
                    int lastRank = c.getRank();
                    if (actor.isBao1() && BotUtils.hasHigherCardRank(prevPlayer.getCardList(), lastRank))
                    {
                        isPhatBao1 = true;
                    }
                }
            }


            // There are three endings: a broken Xam, a normal game when nobody declared, and the
            // declarer finishing as winner.
            if (isEndGamePhatXam)
            {
                if (actor != baoXamPlayer)
                    endGamePhatXam(actor, baoXamPlayer);
            }
            else if (baoXamPlayer == null)
            {
                endGame(actor, isPhatBao1 ? prevPlayer : null);
            }
            else if ((actor = baoXamPlayer) == true)
            {

                endGameThangXam(actor);
            }


        }
        else
        {
            rotateActor();
        }
    }

    /// <summary>
    /// Moves to the next seat with modulo; with three players, position 2 becomes 0. A round is
    /// reset when the new actor holds focus or getNumHasTurn returns 0. Players who passed are
    /// skipped by calling this method again.
    /// </summary>
    protected void rotateActor()
    {
        actor.enableFireIcon(false);
        actorPosition = (actorPosition + 1) % hasTurnPlayers.Count;

        actor = hasTurnPlayers[actorPosition];

        actor.enableFireIcon(true);

        if (actor == hasFocusPlayer || getNumHasTurn() == 0)
        {
            resetCycle();
        }
        if (actor.IsPassTurn)
        {
            rotateActor();
        }
        //turn for actor                       
        else if (actor.isBot)
        {
            // A bot gets no buttons and is scheduled through isNextTurn. A human gets buttons, but
            // the play button stays disabled until addCardToPlay finds a valid selection.
            enableActButton(false, false);
            isNextTurn = true;
        }
        else
        {
            enableActButton(true, true);
            playButton.isEnabled = false;
            isNextTurn = false;
        }
        // The check is repeated after skipping passed players, because the skip can land on the
        // focus holder. That player then leads a fresh round: a human gets buttons with the second
        // argument false, and a bot gets its next turn scheduled.
        if (actor == hasFocusPlayer || getNumHasTurn() == 0)
        {
            resetCycle();
            if (!actor.isBot)
            {
                enableActButton(true, false);
                isNextTurn = false;
            }
            else
            {
                enableActButton(false, false);
                isNextTurn = true;
            }
        }
    }

    public Player getActor()
    {
        return actor;
    }

    /// <summary>
    /// Normal scoring. Each loser pays their remaining card count, or a flat 15 with 10 or more
    /// cards left. Each two adds 5. For example, 4 cards including one two pay
    /// 4+5=9. Ten cards including two twos pay 15+10=25. The winner collects the sum.
    /// </summary>
    IEnumerator gameOver(Player winner, Player phatBao1Player)
    {
        gameOverLabel.enabled = true;
        gameOverLabel.text = "Game End";
        yield return new WaitForSeconds(MainMenu.timeGameOver());
        //loose active player
        int winScore = 0;
        for (int i = 0; i < activePlayer.Length; ++i)
        {
            Player player = activePlayer[i];
            if (player != winner)
            {
                int looseScore = 0;
                List<Card> cardList = player.getCardList();
                int cardCount = 0;
                if (cardList != null)
                {
                    cardCount = cardList.Count;
                }

                // The flat charge starts at ten cards: 9 cards pay 9, and 10 cards pay 15.
                if (cardCount < 10)
                {
                    looseScore = cardCount;
                }
                else
                {
                    looseScore = 15;
                }


                int deuceCount = BotUtils.hasCardRankCount(cardList, BaseCard.DEUCE);
                if (deuceCount > 0)
                {
                    looseScore += deuceCount * 5;
                }
                winScore += looseScore;


                // When a one-card breach occurred, the losers are not charged one by one. Instead,
                // the breaching player pays the whole winScore; for example, losses of 4 and 9
                // make that player pay 13.
                if (phatBao1Player == null)
                {
                    // The second argument is true when the loss is 10 or more.
                    StartCoroutine(player.loose(looseScore, looseScore >= 10));
                }
            }
        }

        if (phatBao1Player != null)
        {
            StartCoroutine(phatBao1Player.loose(winScore, true));
        }

        StartCoroutine(winner.win(winScore));
        //end loose
        yield return new WaitForSeconds(MainMenu.timeGameOver());
        MainMenu.actionUtils("over");
        gameOverLabel.text = "New Game";
        Reset();
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(GameStart(false));
        gameOverLabel.enabled = false;
    }


    /// <summary>
    /// Scoring when the Xam declarer wins. Every other player pays a flat 20 and the winner
    /// collects the total, which is 60 with four players.
    /// </summary>
    IEnumerator gameOverThangXam(Player winner)
    {
        gameOverLabel.enabled = true;
        gameOverLabel.text = "Game End";
        yield return new WaitForSeconds(MainMenu.timeGameOver());
        //loose active player
        int winScore = 0;
        for (int i = 0; i < activePlayer.Length; ++i)
        {
            Player player = activePlayer[i];
            if (player != winner)
            {
                int looseScore = 20;
                winScore += looseScore;
                StartCoroutine(player.loose(looseScore, looseScore >= 10));

            }
        }



        StartCoroutine(winner.win(winScore));
        //end loose
        yield return new WaitForSeconds(MainMenu.timeGameOver());
        MainMenu.actionUtils("over");
        gameOverLabel.text = "New Game";
        Reset();

        yield return new WaitForSeconds(0.5f);
        StartCoroutine(GameStart(false));
        gameOverLabel.enabled = false;

    }
    /// <summary>
    /// Scoring for a broken Xam. Only the declarer pays, a flat 60, and it goes to the player who
    /// broke it.
    /// </summary>
    IEnumerator gameOverPhatXam(Player winner, Player phatXamPlayer)
    {
        gameOverLabel.enabled = true;
        gameOverLabel.text = "Game End";
        int winScore = 60;
        yield return new WaitForSeconds(MainMenu.timeGameOver());


        StartCoroutine(phatXamPlayer.loose(winScore, true));
        StartCoroutine(winner.win(winScore));
        //end loose
        yield return new WaitForSeconds(MainMenu.timeGameOver());
        MainMenu.actionUtils("over");
        gameOverLabel.text = "New Game";
        Reset();
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(GameStart(false));
        gameOverLabel.enabled = false;
    }


    /// <summary>
    /// Starts a new round. Clearing evalueResult removes the hand to beat, pass flags are cleared
    /// for everyone still in, and all pot cards end up hidden in the main pot grid.
    /// </summary>
    void resetCycle()
    {
        print("reset cicler");
        evalueResult = null;
        for (int i = 0; i < hasTurnPlayers.Count; ++i)
        {
            hasTurnPlayers[i].IsPassTurn = false;
        }

        List<Transform> potList = potUIGrid.GetChildList();
        for (int i = 0; i < potList.Count; ++i)
        {
            Transform t = potList[i];
            t.gameObject.SetActive(false);

        }


        List<Transform> potTempList = potTempUIGrid.GetChildList();
        for (int i = 0; i < potTempList.Count; ++i)
        {
            Transform t = potTempList[i];
            t.gameObject.SetActive(false);
            potUIGrid.AddChild(t);
        }
    }


    /// <summary>
    /// Each of the three end-game methods resets every hand, shows the scoreboard, calls
    /// CacheUtils.Delete and starts its matching scoring coroutine. Each then walks listWinner:
    /// totalLose goes to 0 only when entry 0 is a human, and every other entry adds one. So a list
    /// holding only a bot adds one, and a list holding only a human resets it.
    /// </summary>
    void endGamePhatXam(Player winner, Player phatXamPlayer)
    {
        print("-------Game over------------");
        for (int i = 0; i < activePlayer.Length; ++i)
        {
            Player player = activePlayer[i];
            player.resetCard();
        }
        scoreBoard.SetActive(true);
        CacheUtils.Delete();
        StartCoroutine(gameOverPhatXam(winner, phatXamPlayer));


        for (int i = 0; i < listWinner.Count; ++i)
        {

            Player p = listWinner[i];
            if (i == 0 && !p.isBot)
            {
                totalLose = 0;
            }
            else
            {
                totalLose++;
            }
            print(p.name + " |stt: " + (i + 1));
        }
    }

    /// <summary>
    /// Same steps as endGamePhatXam, but it starts gameOver, passing the player who breached the
    /// one-card rule or null.
    /// </summary>
    void endGame(Player winner,Player phatBao1Player)
    {
        print("-------Game over------------");
        for (int i = 0; i < activePlayer.Length; ++i)
        {
            Player player = activePlayer[i];
            player.resetCard();
        }
        scoreBoard.SetActive(true);
        CacheUtils.Delete();
        StartCoroutine(gameOver(winner, phatBao1Player));


        for (int i = 0; i < listWinner.Count; ++i)
        {

            Player p = listWinner[i];
            if (i == 0 && !p.isBot)
            {
                totalLose = 0;
            }
            else
            {
                totalLose++;
            }
            print(p.name + " |stt: " + (i + 1));
        }
    }


    /// <summary>
    /// Same steps as endGamePhatXam, but it starts gameOverThangXam for the declarer.
    /// </summary>
    void endGameThangXam(Player winner)
    {
        print("-------Game over------------");
        for (int i = 0; i < activePlayer.Length; ++i)
        {
            Player player = activePlayer[i];
            player.resetCard();
        }
        scoreBoard.SetActive(true);
        CacheUtils.Delete();
        StartCoroutine(gameOverThangXam(winner));


        for (int i = 0; i < listWinner.Count; ++i)
        {

            Player p = listWinner[i];
            if (i == 0 && !p.isBot)
            {
                totalLose = 0;
            }
            else
            {
                totalLose++;
            }
            print(p.name + " |stt: " + (i + 1));
        }
    }



#region Event_Button
    /// <summary>
    /// The selected cards are evaluated, and HandEvaluator.playerKillOrFault receives both the old
    /// and the new evaluation. The new one then becomes the hand to beat. The actor takes focus,
    /// and waitAct plays the cards on the next frame.
    /// </summary>
    public void playButtonClick()
    {

        if (cardToPlayList.Count > 0)
        {
            EvalueResult newEvuluationResult = HandEvaluator.getEvalueCard(cardToPlayList);
            HandEvaluator.playerKillOrFault(evalueResult, newEvuluationResult, actor, hasFocusPlayer);
            evalueResult = newEvuluationResult;
        }

        hasFocusPlayer = actor;
        isNextTurn = true;

        enableActButton(false, false);
    }

    /// <summary>
    /// Clearing the selection makes waitAct see an empty list and record a pass.
    /// </summary>
    public void passButtonClick()
    {
        enableActButton(false, false);
        clearCardToPlay();
        actor.passClick();
        isNextTurn = true;
    }

    /// <summary>
    /// The declaration takes two steps: this first click swaps in the confirm and decline buttons.
    /// </summary>
    public void xamReportButtonClick()
    {
        xamReportButton.gameObject.SetActive(false);
        xamReportConfirmButton.gameObject.SetActive(true);
        noXamButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// The first human in activePlayer becomes the declarer and the first actor. The activePlayer
    /// index is used to pick from hasTurnPlayers, so this relies on both lists sharing seat order.
    /// </summary>
    public void xamReportConfirmButtonClick()
    {
        xamReportButton.gameObject.SetActive(false);
        xamReportConfirmButton.gameObject.SetActive(false);
        noXamButton.gameObject.SetActive(false);

        for (int i = 0; i < activePlayer.Length; ++i)
        {
            Player p = activePlayer[i];
            if (!p.isBot)
            {
                baoXamPlayer = p;
                actorPosition = i;
                actor = hasTurnPlayers[actorPosition];
                enableActButton(true, false);
                isNextTurn = false;
                actor.baoXam();
                break;
            }
        }


    }

    public void noXamButtonClick()
    {
        xamReportButton.gameObject.SetActive(false);
        xamReportConfirmButton.gameObject.SetActive(false);
        noXamButton.gameObject.SetActive(false);
        findXamBot();
    }

    /// <summary>
    /// The first bot whose hand passes BotUtils.isCanXam declares, keeps the groups that were found
    /// and becomes the actor, so at most one bot declares. completeXamState then starts play
    /// whether or not a bot declared.
    /// </summary>
    void findXamBot()
    {
        for (int i = 0; i < activePlayer.Length; ++i)
        {
            Player p = activePlayer[i];
            if (p.isBot)
            {
                p.clearListXamGroup();
                // The check works on a copy, so the bot's own card list is not handed to it.
                List<Card> pTempBotList = new List<Card>(p.getCardList());
                List<List<Card>> listXamGroup = new List<List<Card>>();
                if (BotUtils.isCanXam(pTempBotList, listXamGroup))
                {
                    p.setListXamGroup(listXamGroup);
                    baoXamPlayer = p;
                    actorPosition = i;
                    actor = hasTurnPlayers[actorPosition];
                    p.baoXam();
                    break;
                }
            }
        }
        completeXamState();
    }

    /// <summary>
    /// A bot actor is scheduled for its turn. Otherwise the play button is shown for the human.
    /// </summary>
    void completeXamState()
    {
        if (actor != null && actor.isBot)
        {
            isNextTurn = true;
        }
        else
        {
            playButton.gameObject.SetActive(true);
        }

    }
    #endregion

    /// <summary>
    /// Prepares the pot grids at deal scale, shuffles, and may fetch server data. It then sets up
    /// players and cards through initPlayerAndCardCache with the previous first winner, and
    /// animates the deal. Afterwards it switches the grids to play layout, restores a saved play if
    /// any, and shows either the Xam choice or the resumed turn's buttons.
    /// </summary>
    public IEnumerator GameStart(bool loadedServer)
    {

        Debug.Log("Game start");
        firework.Stop();

        potUIGrid.transform.localScale = SPConstant.GRID_SCALE_1;
        potTempUIGrid.transform.localScale = SPConstant.GRID_SCALE_1;

        potUIGrid.cellWidth = 0;
        potTempUIGrid.cellWidth = 0;

        potUIGrid.Reposition();


        scoreBoard.SetActive(true);
        deck.shuffle();



        // The fetch is skipped on the first start from Awake. On an error the message is logged
        // and the game still starts.
        if (MainMenu.isUseGetCardFromServer() && !loadedServer)
        {
            Debug.Log("fetch from server");
            WWW www = new WWW(SPConstant.URL_CONFIG + "?" + CacheUtils.getURL());
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log(www.error);
            }
            else
            {
                MainMenu.paserData(www.text);
            }
        }
        CacheUtils.plusTotalPlayed();
        // The previous game's first finisher is read before listWinner is cleared, so it can be
        // passed to initPlayerAndCardCache.
        Player firstWin = listWinner.Count > 0 ? listWinner[0] : null;
        if (firstWin != null)
        {
            Debug.Log("frist winner: " + firstWin.name);
        }
        listWinner.Clear();

        bool isLoadcached = initPlayerAndCardCache(firstWin);
        BotThingkingTime = SPConstant.BotThingkingTime;
        gameOverLabel.enabled = false;
        if (playButton != null)
        {
            playButton.isEnabled = false;
        }

        potTempUIGrid.cellWidth = 0;
        potUIGrid.cellWidth = 0;
        bool hasCardOnResume = false;
        yield return new WaitForSeconds(1);

        if (!MainMenu.isDealCardNormal())
        {
            // Round-robin deal. The number of rounds comes from the largest hand. Players with
            // fewer cards are skipped in the later rounds.
            for (int i = 0; i < hasTurnPlayers.Max(p => p.getCardList().Count); i++)
            {
                foreach (Player p in hasTurnPlayers)
                {
                    if (p.getCardList().Count < i + 1)
                        continue;
                    NGUITools.PlaySound(dealStartCardClip);
                    p.DealCard(p.getCardList()[i]);
                    yield return new WaitForSeconds(p.isBot ? 0.05f : 0.1f);
                }
            }

            for (int i = 0; i < hasTurnPlayers.Count; i++)
            {
                Player player = hasTurnPlayers[i];
                player.enablePassIcon(player.IsPassTurn);
                player.endDealCard();
            }
        }
        else
        {
            // In the normal deal each player receives the whole hand before the next player
            // starts. Bot cards arrive every 0.05 s and human cards every 0.1 s.
            for (int i = 0; i < hasTurnPlayers.Count; i++)
            {
                Player player = hasTurnPlayers[i];
                player.enablePassIcon(player.IsPassTurn);
                foreach (Card card in player.getCardList())
                {
                    NGUITools.PlaySound(dealStartCardClip);
                    player.DealCard(card);
                    yield return new WaitForSeconds(player.isBot ? 0.05f : 0.1f);
                }
                player.endDealCard();
            }
        }




        scoreBoard.SetActive(false);

        potUIGrid.transform.localScale = SPConstant.GRID_SCALE_2;
        potTempUIGrid.transform.localScale = SPConstant.GRID_SCALE_2;

        // In play layout, cells are 40 wide and sorted with Compare. The OnReposition callbacks
        // set the draw depths.
        potUIGrid.cellWidth = 40;
        potTempUIGrid.cellWidth = 40;

        potUIGrid.onCustomSort = Compare; // call this method to sort the cards
        potUIGrid.onReposition = OnReposition1;
        potUIGrid.sorting = UIGrid.Sorting.Custom; // trigger the sort

        potTempUIGrid.onCustomSort = Compare; // call this method to sort the cards
        potTempUIGrid.onReposition = OnReposition2;
        potTempUIGrid.sorting = UIGrid.Sorting.Custom; // trigger the sort





        Debug.Log("end deal card");
        MainMenu.actionUtils("dealcard");

        // A non-null evalueResult here is a hand to beat from saved state. Its cards are dealt
        // from the deck into the temp grid face up, one every 0.1 s.
        if (evalueResult != null)
        {
            foreach (SimpleCard simpleCard in evalueResult.getSimpleCards())
            {
                hasCardOnResume = true;
                Card c = deck.deal(simpleCard.getRank(), simpleCard.getSuit());
                c.showCard(true);
                c.goToPot(goToPotClip);
                potTempUIGrid.AddChild(c.transform);
                potTempUIGrid.Reposition();
                yield return new WaitForSeconds(0.1f);
            }
        }
        List<Transform> list = potUIGrid.GetChildList();
        for (int i = 0; i < list.Count; ++i)
        {
            Transform t = list[i];
            t.gameObject.SetActive(false);
        }


        baoXamPlayer = null;

        // A resumed human turn where someone else holds focus gets full buttons. Any other human
        // actor is offered the Xam choice with play hidden. With a bot actor, the Xam buttons are
        // still shown for the human.
        if (isLoadcached && actor != hasFocusPlayer && !actor.isBot)
        {
            enableActButton(true, true);
        }
        else if (actor != null && !actor.isBot)
        {
            enableActButton(true, false);
            playButton.gameObject.SetActive(false);
            xamReportButton.gameObject.SetActive(true);
            noXamButton.gameObject.SetActive(true);
        }
        else
        {
            xamReportButton.gameObject.SetActive(true);
            noXamButton.gameObject.SetActive(true);
        }


        isNextTurn = false;

        // A resumed game where a bot is to act skips the Xam choice and schedules the bot.
        if (isLoadcached && actor.isBot)
        {
            xamReportButton.gameObject.SetActive(false);
            noXamButton.gameObject.SetActive(false);
            isNextTurn = true;
        }
        actor.enableFireIcon(true);

        Debug.Log("starting game..");
    }

    /// <summary>
    /// Clears the state of one game. hasTurnPlayers is emptied here, so it must be refilled before
    /// the next turn; GameStart does this through initPlayerAndCardCache.
    /// </summary>
    public void Reset()
    {
        if (playButton != null)
        {
            playButton.isEnabled = false;
        }
        foreach (Player p in activePlayer)
        {
            p.Reset();
        }
        cardToPlayList.Clear();
        evalueResult = null;
        isNextTurn = false;
        hasTurnPlayers.Clear();
        deck.resetCard();
    }

    /// <summary>
    /// Adds the touched card and may auto-complete the selection. Against a hand type from Doi to
    /// TuQuy, a card ranked above the hand's first card pulls in matching cards found by
    /// BotUtils.findSameKindFromCard, called with the hand type plus one. Against a straight, it
    /// pulls in a straight of the same length. The play button is then enabled from
    /// HandEvaluator.checkValid.
    /// </summary>
    public void addCardToPlay(Card card)
    {
        cardToPlayList.Add(card);


        if (evalueResult != null)
        {
            List<Card> myCardList = getMyCardList();
            // The hand is sorted with CardCompare before the search helpers read it.
            myCardList.Sort(new CardCompare());
            if (evalueResult.getHandValueType() >= PokerHandType.Doi && evalueResult.getHandValueType() <= PokerHandType.TuQuy)
            {
                if (card.getRank() > evalueResult.getSimpleCards()[0].getRank())
                {
                    List<Card> listSameCat = BotUtils.findSameKindFromCard(myCardList, card, evalueResult.getHandValueType() + 1);
                    if (listSameCat != null)
                    {

                        foreach (Card c in listSameCat)
                        {
                            if (!c.isSelected())
                            {
                                c.selectCard();
                                cardToPlayList.Add(c);
                            }
                        }
                    }
                }
            }
            else if (evalueResult.getHandValueType() == PokerHandType.Sanh && card.getRank() > evalueResult.getSimpleCards()[0].getRank())
            {
                List<Card> straight = BotUtils.findStraightFromCard(myCardList, card, evalueResult.getSimpleCards().Length);
                if (straight != null)
                {
                    foreach (Card c in straight)
                    {
                        if (!c.isSelected())
                        {
                            c.selectCard();
                            cardToPlayList.Add(c);
                        }
                    }
                }
            }
        }

        if (playButton != null)
        {
            playButton.isEnabled = HandEvaluator.checkValid(cardToPlayList, evalueResult, getMyCardList());
        }
    }

    /// <summary>
    /// Only the touched card is removed; cards that were auto-selected stay in the list.
    /// </summary>
    public void removeCardToPlay(Card card)
    {
        cardToPlayList.Remove(card);
        if (playButton != null)
        {
            playButton.isEnabled = HandEvaluator.checkValid(cardToPlayList, evalueResult, getMyCardList());
        }
    }

    public void clearCardToPlay()
    {
        cardToPlayList.Clear();
        if (playButton != null)
            playButton.isEnabled = false;
    }

    /// <summary>
    /// Wraps CardCompare as a UIGrid sort callback, creating a new comparer on each call.
    /// </summary>
    public int Compare(Transform a, Transform b)
    {
        CardCompare compare = new CardCompare();
        Card ca = a.GetComponent<Card>();
        Card cb = b.GetComponent<Card>();
        return compare.Compare(ca, cb);
    }
    public int CompareA2(Transform a, Transform b)
    {
        CardCompareA2 compare = new CardCompareA2();
        Card ca = a.GetComponent<Card>();
        Card cb = b.GetComponent<Card>();
        return compare.Compare(ca, cb);
    }

    /// <summary>
    /// The temp grid starts its depths at 100, so it draws over the main pot, which starts at 0.
    /// For example, the third card gets depth 103 in the temp grid and depth 3 in the main pot.
    /// </summary>
    void OnReposition2()
    {
        OnReposition(potTempUIGrid, 100);
    }

    void OnReposition1()
    {
        OnReposition(potUIGrid, 0);
    }

    /// <summary>
    /// Loads the scene named MainMenu.
    /// </summary>
    public void BackToMenu()
    {
        MainMenu.actionUtils("back");
        Application.LoadLevel("MainMenu");
    }

    /// <summary>
    /// Cuts the bot delay to 0.001 s, so the remaining bot turns run almost at once. GameStart
    /// restores the normal delay.
    /// </summary>
    public void Finish()
    {
        BotThingkingTime = 0.001f;
    }

    void OnReposition(UIGrid potUIGrid, int padDeth)
    {

        List<Transform> children = potUIGrid.GetChildList();
        for (int i = 0; i < children.Count; ++i)
        {
            Transform t = children[i];
            Card c = t.GetComponent<Card>();
            // Only temp-grid cards are reactivated, so cards in the main pot stay hidden.
            if (padDeth == 100)
            {
                c.gameObject.SetActive(true);
            }
            c.transform.localScale = Vector3.one;
            c.setDepth(padDeth + (i + 1));
        }
    }



    /// <summary>
    /// Toggles between 0 and 1. Any nonzero volume becomes 0.
    /// </summary>
    public void toggleVolume()
    {
        if (NGUITools.soundVolume == 0)
        {
            NGUITools.soundVolume = 1;
        }
        else
        {
            NGUITools.soundVolume = 0;
        }
        setVolumeIcon();
        MainMenu.actionUtils("sound");
    }

    void setVolumeIcon()
    {


        if (NGUITools.soundVolume == 0)
        {
            volumeOff.gameObject.SetActive(true);
            volumeOn.gameObject.SetActive(false);
        }
        else
        {
            volumeOff.gameObject.SetActive(false);
            volumeOn.gameObject.SetActive(true);
        }
    }



    /// <summary>
    /// The human's hand is the one at seat 0 of activePlayer.
    /// </summary>
    public List<Card> getMyCardList()
    {
        return activePlayer[0].getCardList();
    }




}
