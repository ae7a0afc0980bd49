using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using GoogleMobileAds.Api;
using SouthernPoker;
using UnityEngine;
using Xunit;

/// <summary>The game played through the scene the start builds, a test for each thing a player does.</summary>
public class PlayTests
{
	// Hands no bot can declare xam with: pairs with gaps, and no quads.
	const string BOT1 = "3c,3d,5c,5d,7c,7d,9c,9d,Jc,Jd";
	const string BOT2 = "4c,4d,6c,6d,8c,8d,Tc,Td,Qc,Qd";
	const string BOT3 = "3h,5h,7h,9h,Jh,Kc,Kd,Ac,Ad,2d";
	/// <summary>
	/// YOU holds the 3s that several tests lead with after noxam.
	/// </summary>
	const string YOU = "3s,4s,6s,8s,Ts,Qs,Ks,As,2s,2h";

	/// <summary>
	/// The three rows cover both DEAL_CARD_NORMAL values without fake cards, and the normal deal
	/// with USE_FAKE_CARD on.
	/// </summary>
	[Theory]
	[InlineData(true, false)]
	[InlineData(false, false)]
	[InlineData(true, true)]
	public void dealsTenDistinctCardsToEachSeatThenOffersXam(bool dealNormal, bool fake)
	{
		TableScene s = Game.start("DEAL_CARD_NORMAL=" + dealNormal.ToString().ToLower(), "USE_FAKE_CARD=" + fake.ToString().ToLower(), "TOTAL_LOSE_TO_FAKE=0");
		// Four hands of ten give 40 entries, so a Distinct count of 40 means no Card sits in two
		// hands.
		Assert.Equal(40, s.players.SelectMany(p => p.getCardList()).Distinct().Count());
		foreach (Player p in s.players)
		{
			Assert.Equal(10, p.cardGrid.GetChildList().Count);
			// The equality runs both ways: bot cards show the back sprite, and the human's cards
			// never do.
			Assert.Equal(p.isBot, p.getCardList()[0].GetComponent<UISprite>().spriteName == "back");
		}
		// Before any card is played, the Buttons line of the screen text offers only xam and
		// noxam.
		Assert.Equal("Buttons: xam noxam", s.screen().Split('\n').First(l => l.StartsWith("Buttons")).TrimEnd());
		Assert.True(s.players[0].fireIcon.activeSelf);
	}

	[Fact]
	public void declaredXamWinsTwentyFromEachSeatOrPaysSixtyWhenBeaten()
	{
		TableScene s = Game.deal("3s,4s,5s,6s,7s,8s,9s,Ts,Js,Qs", BOT1, BOT2, BOT3);
		// After the human declares xam, the ten spades from 3s to Qs go out in one play.
		Game.click(s, "xam", "confirm", "3s", "4s", "5s", "6s", "7s", "8s", "9s", "Ts", "Js", "Qs", "play");
		s.runUntilHumanActs();
		// A won xam takes 20 from each of the three other seats, so the human gains 3 × 20 = 60.
		Assert.Equal(new[] { 60, -20, -20, -20 }, s.players.Select(p => p.score));

		s = Game.deal("3s,6s,8s", BOT1, BOT2, BOT3);
		Game.click(s, "xam", "confirm");
		Assert.True(s.players[0].xamIcon.activeSelf);
		Game.click(s, "3s", "play");
		s.runUntilHumanActs();
		// A beaten xam costs 60, all paid to seat 1, which beat the 3s and now holds the turn. The
		// other bots stay at 0.
		Assert.Equal(new[] { -60, 60, 0, 0 }, s.players.Select(p => p.score));
		Assert.Same(s.players[1], s.table.getActor());
	}

	[Fact]
	public void declinedXamLetsABotWithStrongGroupsDeclareAndLead()
	{
		TableScene s = Game.deal("3s,5s,7s,9s,Js,Ks,As,2s,Kh,2h", "3c,4c,5c,6c,7c,8c,9c,Tc,Jc,Qc",
			"3d,3h,5d,5h,7d,7h,9d,9h,Jd,Jh", "4d,4h,6d,6h,8d,8h,Td,Th,Qd,Qh");
		Game.click(s, "noxam");
		// Seat 1's ten clubs in a row let it declare as soon as the human declines.
		Assert.True(s.players[1].xamIcon.activeSelf);
		s.runUntilHumanActs();
		// Seat 1 wins its xam: 20 from each of the other seats, 60 in all.
		Assert.Equal(new[] { -20, 60, -20, -20 }, s.players.Select(p => p.score));
	}

	[Fact]
	public void aPickSelectsCompletesTheTablesShapeAndEnablesOnlyValidPlays()
	{
		TableScene s = Game.deal("3s,5s,6s,7s,8s,Ks,Kh,Ad,2s,2h", BOT1, BOT2, "3h,5h,7h,9h,Jh,Kc,Kd,Ac,As,2d");
		// With nothing on the table, the Ad alone is a valid single.
		Game.click(s, "noxam", "Ad");
		Assert.True(s.players[0].getCardList().Single(c => c.toCacheString() == "Ad").isSelected());
		Assert.True(s.play.isEnabled);
		// Adding 5s to the Ad makes a set that is not a valid play, so play is disabled until the
		// 5s is clicked off again.
		Game.click(s, "5s");
		Assert.False(s.play.isEnabled);
		Game.click(s, "5s");
		Assert.True(s.play.isEnabled);
		Game.click(s, "Ad");
		Assert.False(s.play.isEnabled);

		// With the 4c-4d pair set as the play to beat, clicking one king also selects its partner,
		// which completes the pair.
		s.table.evalueResult = new EvalueResult("1,4c-4d");
		Game.click(s, "Ks");
		// OrderBy moves the card whose suit is 0 to the end, so the compared text has a fixed
		// order.
		Assert.Equal("Kh,Ks", Game.text(s.table.cardToPlayList.OrderBy(c => c.getSuit() == 0 ? 1 : 0)));
		Assert.True(s.play.isEnabled);
		Game.click(s, "Ks", "Kh");

		// Against the run 3c-4c-5c, clicking 6s also selects 7s and 8s, so the run has the same
		// length.
		s.table.evalueResult = new EvalueResult("4,3c-4c-5c");
		Game.click(s, "6s");
		Assert.Equal("6s*,7s*,8s*", string.Join(",", s.players[0].getCardList().Where(c => c.isSelected()).Select(c => c.toCacheString() + "*")));
		Assert.True(s.play.isEnabled);
	}

	[Fact]
	public void aPlayGoesToTheTableAndAQuadOverASingleTwoRecordsTheChop()
	{
		TableScene s = Game.deal("6s,6h,6c,6d,3s", "3c,5c,7c", "3d,5d,8d", "3h,5h,9h");
		Game.click(s, "noxam");
		// The play to beat is set to seat 1's single 2h, so the quad of sixes chops it.
		s.table.evalueResult = new EvalueResult("0,2h");
		s.table.hasFocusPlayer = s.players[1];
		Game.click(s, "6s", "6h", "6c", "6d", "play");
		for (int i = 0; i < 12; i++)
		{
			Engine.RunFrame(TableScene.FRAME_TIME);
		}
		// The pot lists the quad as 6s,6c,6d,6h, not in the order it was clicked.
		Assert.Equal("6s,6c,6d,6h", Game.grid(s.potTemp));
		Assert.Equal("3s", Game.hand(s.players[0]));
		// Both sides get a label: the seat that chops and the seat that was chopped.
		Assert.Equal("chop", s.players[0].newsLabel.text);
		Assert.Equal("chopped", s.players[1].newsLabel.text);
	}

	[Fact]
	public void passMarksTheSeat()
	{
		TableScene s = Game.deal(YOU, BOT1, BOT2, BOT3);
		Game.click(s, "noxam", "3s", "play");
		s.runUntilHumanActs();
		Game.click(s, "pass");
		// One frame after pass, the seat is marked as passed and shows its pass icon.
		Engine.RunFrame(TableScene.FRAME_TIME);
		Assert.True(s.players[0].IsPassTurn);
		Assert.True(s.players[0].passIcon.activeSelf);
	}

	[Fact]
	public void botsAnswerInTurnAndANewLeadComesWhenAllPass()
	{
		TableScene s = Game.deal("3s,2s,4s", BOT1, BOT2, BOT3);
		Game.click(s, "noxam", "3s", "play");
		s.runUntilHumanActs();
		// The 3s is answered up to 7h, and each bot plays one card, leaving nine. Seat 1 does not
		// spend its 5c.
		Assert.Equal("7h", Game.grid(s.potTemp));
		Assert.Equal(new[] { 9, 9, 9 }, s.players.Skip(1).Select(p => p.getCardList().Count));
		Assert.DoesNotContain(s.players[1].getCardList(), c => c.toCacheString() == "5c");

		// No one beats the 2s, so everyone passes and the human leads again. The play to beat is
		// cleared, play shows, pass hides and no seat stays passed.
		Game.click(s, "2s", "play");
		s.runUntilHumanActs();
		Assert.True(s.players[0].bao1Icon.activeSelf);
		Assert.Null(s.table.evalueResult);
		Assert.True(s.play.gameObject.activeSelf);
		Assert.False(s.pass.gameObject.activeSelf);
		Assert.All(s.players, p => Assert.False(p.IsPassTurn));

		// A pair inside the bot's run does not hide the straight that beats the table.
		s = Game.deal("3s,4s,5s,Ks,Kh", "4h,5d,5h,6h,9h", "3c,7c", "3d,8d");
		Game.click(s, "noxam", "3s", "4s", "5s", "play");
		s.runUntilHumanActs();
		// Seat 1 answers 3-4-5 with the run 4h,5d,6h from 4h,5d,5h,6h,9h.
		Assert.Equal("4h,5d,6h", Game.grid(s.potTemp));
	}

	[Fact]
	public void roundEndCountsCardsLeftAndTwosAndTheWinnerLeadsTheNextDeal()
	{
		TableScene s = Game.deal("3s", "3c,3d,5c,5d,7c,7d,9c,9d,Jc,2h", "4c,4d,6c,6d,8c,8d,Tc,Td,Qc",
			"3h,4h,5h,7h,9h,Jh,Kc,Kd,Ac,Ad");
		Game.click(s, "noxam", "3s", "play");
		s.runUntilHumanActs();
		// The human's +44 equals what the others lose, 20 + 9 + 15. Seat 2's nine cards cost 9,
		// and the ten-card hands are marked heavy. Seat 3 loses 15, and seat 1, which also holds
		// the 2h, loses 20.
		Assert.Equal(new[] { 44, -20, -9, -15 }, s.players.Select(p => p.score));
		Assert.Equal(new[] { "+44", "-20 heavy", "-9", "-15 heavy" }, s.players.Select(p => p.newsLabel.text));
		// The winner keeps the turn into the next deal, which is already dealt: the human holds 3s
		// again and xam shows.
		Assert.Same(s.players[0], s.table.getActor());
		Assert.Equal("3s", Game.hand(s.players[0]));
		Assert.True(s.xam.gameObject.activeSelf);
	}

	[Fact]
	public void resumeRestoresScoresHandsTurnAndTheLastPlay()
	{
		// The bots hold more cards than the human, and the resumed deal is round-robin.
		TableScene s = Game.deal("3s,4s,6s", BOT1, BOT2, BOT3, "DEAL_CARD_NORMAL=false");
		// Seat 2's score is set by hand so that the resume must bring back a value that differs
		// from a new deal.
		s.players[2].score = 5;
		Game.click(s, "noxam", "3s", "play");
		s.runUntilHumanActs();
		string[] hands = s.players.Select(Game.hand).ToArray();
		Assert.Equal("7h", Game.grid(s.potTemp));
		Game.click(s, "back");

		// The engine is emptied and RESUME is set, so build restores the saved table instead of
		// dealing a new one.
		Engine.Clear();
		Application.loadedLevelName = null;
		SPConstant.RESUME = true;
		s = TableScene.build(false);
		s.runUntilHumanActs();
		Assert.Equal(hands, s.players.Select(Game.hand));
		// Each seat's grid shows as many cards as its restored hand holds.
		Assert.All(s.players, p => Assert.Equal(p.getCardList().Count, p.cardGrid.GetChildList().Count));
		Assert.Equal("7h", Game.grid(s.potTemp));
		Assert.Equal(5, s.players[2].score);
		// Pass shows because the restored 7h is still on the table to answer.
		Assert.True(s.pass.gameObject.activeSelf);
	}

	[Fact]
	public void soundTurnsOffAndOn()
	{
		TableScene s = Game.deal(YOU, BOT1, BOT2, BOT3);
		Assert.Equal("Sound off.", s.command("sound"));
		Assert.True(s.volumeOff.gameObject.activeSelf);
		Assert.False(s.volumeOn.gameObject.activeSelf);
		// With sound off, nothing printed during a full round contains a ~.
		Assert.DoesNotContain("~", Game.stdout(() => { Game.click(s, "noxam", "3s", "play"); s.runUntilHumanActs(); }));
		Assert.Equal("Sound on.", s.command("sound"));
		Assert.True(s.volumeOn.gameObject.activeSelf);
	}

	[Fact]
	public void finishMakesBotsActAtOnce()
	{
		float[] times = new float[2];
		for (int i = 0; i < 2; i++)
		{
			TableScene s = Game.deal(YOU, BOT1, BOT2, BOT3);
			Game.click(s, "noxam", "3s", "play");
			if (i == 1)
			{
				Game.click(s, "finish");
			}
			// Time.time is the engine's simulated clock, so each measured span counts frames, not
			// wall time.
			float start = Time.time;
			s.runUntilHumanActs();
			times[i] = Time.time - start;
		}
		// Without finish, three bot turns take more than 3 × 0.6 = 1.8 simulated seconds. After
		// finish, they take less.
		Assert.True(times[0] > 3 * SPConstant.BotThingkingTime);
		Assert.True(times[1] < 3 * SPConstant.BotThingkingTime);
	}

	[Fact]
	public void backGoesToTheMenu()
	{
		TableScene s = Game.start();
		Game.click(s, "back");
		Assert.True(s.backToMenu());
	}

	[Fact]
	public void aFailedConfigLoadTurnsDebugOffAndStillDeals()
	{
		Game.reset();
		SPConstant.DEBUG = true;
		// The file URL names a file that does not exist, so the load fails. DEBUG must then be
		// off, and the table still deals all 40 cards.
		SPConstant.URL_CONFIG = "file:///nonexistent/config.txt";
		TableScene s = TableScene.build(true);
		s.runUntilHumanActs();
		Assert.False(SPConstant.DEBUG);
		Assert.Equal(40, s.players.Sum(p => p.getCardList().Count));
	}

	[Fact]
	public void laterDealsFetchTheConfigAgainWithThePlayedAndWonCounts()
	{
		Game.reset();
		string url = "http://127.0.0.1:" + freePort() + "/";
		HttpListener server = new HttpListener();
		server.Prefixes.Add(url);
		server.Start();
		// The first reply deals test hands and sets GET_CARD_FROM_SERVER, so the next deal fetches
		// again. The second reply gives the human only 4s.
		string[] replies = { "DEBUG=true\nFIX_CARDS=true\nCARD_LIST_1=3s\nCARD_LIST_2=3c,5c\nCARD_LIST_3=3d,5d\nCARD_LIST_4=3h,5h\nGET_CARD_FROM_SERVER=true", "CARD_LIST_1=4s" };
		string[] queries = new string[2];
		// The thread answers exactly two requests in order and records each query string.
		Thread serving = new Thread(() =>
		{
			for (int i = 0; i < 2; i++)
			{
				HttpListenerContext c = server.GetContext();
				queries[i] = c.Request.Url.Query;
				byte[] body = System.Text.Encoding.UTF8.GetBytes(replies[i]);
				c.Response.OutputStream.Write(body, 0, body.Length);
				c.Response.Close();
			}
		});
		serving.Start();
		SPConstant.URL_CONFIG = url + "config";
		TableScene s = TableScene.build(true);
		s.runUntilHumanActs();
		Game.click(s, "noxam", "3s", "play");
		s.runUntilHumanActs();
		// Join waits up to five seconds for both answers before the listener stops.
		serving.Join(5000);
		server.Stop();
		Assert.Equal("", queries[0]);
		// The first fetch has no query. The later one reports one deal played and one won, then a
		// uid.
		Assert.StartsWith("?played=1&won=1&uid=", queries[1]);
		Assert.Equal("4s", Game.hand(s.players[0]));
	}

	static int freePort()
	{
		// Port 0 lets the system choose a free port, which is read back and freed for the
		// HttpListener.
		System.Net.Sockets.TcpListener l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	[Fact]
	public void testModeDealsTheConfiguredCards()
	{
		Game.reset();
		string file = Path.GetTempFileName();
		// Seat 2's list adds a 3s that the human already holds, and the assertion shows seat 2 is
		// dealt only BOT1.
		File.WriteAllText(file, "DEBUG=true\nFIX_CARDS=true\nCARD_LIST_1=" + YOU + "\nCARD_LIST_2=" + BOT1 + ",3s\nCARD_LIST_3=" + BOT2 + "\nCARD_LIST_4=" + BOT3 + "\n");
		SPConstant.URL_CONFIG = "file://" + file;
		TableScene s = TableScene.build(true);
		s.runUntilHumanActs();
		Assert.Equal(new[] { YOU, BOT1, "4c,4d,6c,6d,8c,8d,Tc,Td,Qc,Qd", "3h,5h,7h,9h,Jh,Kc,Kd,Ac,Ad,2d" }, s.players.Select(Game.hand));
	}

	[Fact]
	public void adsShowTheHouseAdOnNoFillMoveTheAppBannersAndShowALoadedInterstitialAtTheEnd()
	{
		TableScene s = Game.start();
		// With no fill, the house ad shows and the app banner stays at its top position.
		Assert.True(s.customAds.gameObject.activeSelf);
		Assert.Equal(SPConstant.AppBannerTopPos, s.appTopBanner.localPosition);
		// A failure reported once the table is gone touches none of its objects.
		s.customAds.gameObject.SetActive(false);
		Engine.Clear();
		MainMenu.getBannerView().LoadAd(MainMenu.getAdRequest());
		Assert.False(s.customAds.gameObject.activeSelf);

		// AdRequest.fill is static, so the finally block sets it back for the tests that follow.
		AdRequest.fill = true;
		try
		{
			s = Game.deal("3s", BOT1, BOT2, BOT3);
			Assert.False(s.customAds.gameObject.activeSelf);
			Assert.Equal(SPConstant.AppBannerTopPos, s.appTopBanner.localPosition);
			Assert.True(MainMenu.interstitial.IsLoaded());
			// The interstitial loaded at the start prints at the round's end and is no longer
			// loaded afterwards.
			string shown = Game.stdout(() => { Game.click(s, "noxam", "3s", "play"); s.runUntilHumanActs(); });
			Assert.Contains("[interstitial ad]", shown);
			Assert.False(MainMenu.interstitial.IsLoaded());
		}
		finally
		{
			AdRequest.fill = false;
		}
	}

	[Fact]
	public void houseAdLoadsItsLogoAndOpensTheFirstAppNotInstalled()
	{
		string logo = Path.GetTempFileName();
		File.WriteAllBytes(logo, new byte[] { 1, 2, 3 });
		string config = Path.GetTempFileName();
		// APP_ADS_LIST separates packages with spaces. Because com.a.one is marked installed, the
		// house ad links com.a.two.
		File.WriteAllText(config, "CUSTOM_ADS=true\nAPP_ADS_LIST=com.a.one  com.a.two\nIMG_POKER=file://" + logo + "\n");
		Game.reset();
		VelroRoAPI.installedApps.Add("com.a.one");
		string shown = runStart("house\n", "--config", "file://" + config);
		Assert.Contains("House ad with its logo: type house to open it", shown);
		Assert.Contains("details?id=com.a.two&referrer=cp=tlmn", shown);

		Game.reset();
		VelroRoAPI.installedApps.Add("com.a.one");
		VelroRoAPI.installedApps.Add("com.a.two");
		shown = runStart("house\n", "--config", "file://" + config);
		// Only the screen before the click shows the house ad.
		Assert.Single(shown.Split("House ad").Skip(1));
		// Once both listed apps are installed, the banner view ends up shown.
		Assert.True(MainMenu.getBannerView().shown);
	}

	/// <summary>Runs the start with these arguments and typed lines; returns what it prints.</summary>
	static string runStart(string input, params string[] args)
	{
		// The input is replaced, so Program.Main reads these lines as a player's typing.
		Console.SetIn(new StringReader(input));
		return Game.stdout(() => Program.Main(args));
	}

	[Fact]
	public void fakeModeSwapsABotIntoAQuadAgainstASingleTwo()
	{
		TableScene s = Game.deal("2s,4s,6s", "3c,4d,6h,8c", "9c,9d,9h,3d,5d", "9s,Jc,Kd,5h", "USE_FAKE_CARD=true", "TOTAL_LOSE_TO_FAKE=0");
		Game.click(s, "noxam", "2s", "play");
		s.runUntilHumanActs();
		// The scores sum to zero: seat 1's +11 is what the others lose, 2 + 5 + 4.
		Assert.Equal(new[] { -2, 11, -5, -4 }, s.players.Select(p => p.score));

		// Each preset is dealt whole: its cards pair up, but for a two.
		for (int i = 0; i < 300; i++)
		{
			// Each of the 300 draws starts from a reset deck, so every preset is dealt from a full
			// deck.
			s.table.deck.reset();
			// Every rank in the dealt hand appears at least twice, except BaseCard.DEUCE, which
			// may appear alone.
			Assert.All(BestCards.deal(s.table.deck, "Bot1").GroupBy(c => c.getRank()), g => Assert.True(g.Count() > 1 || g.Key == BaseCard.DEUCE));
		}
	}

	[Fact]
	public void viewportCameraFollowsItsCorners()
	{
		Game.reset();
		// The main camera is created first, so Camera.main finds it before the viewport camera.
		new GameObject("main").AddComponent<Camera>();
		GameObject go = new GameObject("viewport");
		Camera cam = go.AddComponent<Camera>();
		UIViewport viewport = go.AddComponent<UIViewport>();
		viewport.topLeft = new GameObject("tl").transform;
		viewport.bottomRight = new GameObject("br").transform;
		viewport.topLeft.localPosition = new Vector3(-2, 1, 0);
		viewport.bottomRight.localPosition = new Vector3(2, -1, 0);
		Engine.RunFrame(TableScene.FRAME_TIME);
		// The main camera sits at the origin with size 5 on 1280×720, which gives 72 pixels per
		// unit. The corners then land at x 496 to 784 and y 288 to 432, so the rect is 496/1280 =
		// 0.3875, 288/720 = 0.4, 288/1280 = 0.225 and 144/720 = 0.2.
		Assert.Equal(new Rect(0.3875f, 0.4f, 0.225f, 0.2f), cam.rect);
		Assert.Equal(0.2f, cam.orthographicSize, 4);

		viewport.bottomRight.localPosition = new Vector3(2, -3, 0);
		Engine.RunFrame(TableScene.FRAME_TIME);
		Assert.Equal(0.2f, cam.rect.y, 4);
		// Moving the bottom corner to y −3 brings its y down to 360 − 216 = 144, so the rect
		// starts at 0.2 and is 0.4 high. orthographicSize follows the rect's height here.
		Assert.Equal(0.4f, cam.orthographicSize, 4);
	}
}
