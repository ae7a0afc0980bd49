using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using SouthernPoker;
using UnityEngine;
using Xunit;

// The tests share the engine, PlayerPrefs and Table.getInstance().
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
	/// <summary>A fresh engine, an empty PlayerPrefs file and the settings a first start has.</summary>
	public static void reset()
	{
		Engine.Clear();
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
		SPConstant.DEBUG = false;
		SPConstant.useFixCards = false;
		SPConstant.IMG_POKER = null;
		SPConstant.RESUME = false;
		SPConstant.BotThingkingTime = 0.6f;
		Table.AdsPostionHasChanged = false;
		VelroRoAPI.installedApps.Clear();
		NGUITools.soundVolume = 1;
		Application.loadedLevelName = null;
	}

	/// <summary>Starts the table with these config lines already read, as the menu leaves them.</summary>
	public static TableScene start(params string[] config)
	{
		reset();
		MainMenu.paserData(string.Join("\n", config));
		TableScene scene = TableScene.build(false);
		scene.runUntilHumanActs();
		return scene;
	}

	/// <summary>Starts with these hands dealt in test mode (seat 0 is the human).</summary>
	public static TableScene deal(string you, string bot1, string bot2, string bot3, params string[] config)
	{
		return start(new[] { "DEBUG=true", "FIX_CARDS=true", "CARD_LIST_1=" + you, "CARD_LIST_2=" + bot1,
			"CARD_LIST_3=" + bot2, "CARD_LIST_4=" + bot3 }.Concat(config).ToArray());
	}

	public static string hand(Player p)
	{
		return string.Join(",", p.getCardList().Select(c => c.toCacheString()));
	}

	public static string grid(UIGrid g)
	{
		return string.Join(",", g.GetChildList().Select(t => t.GetComponent<Card>().toCacheString()));
	}

	/// <summary>Types these commands; each must be taken without a complaint.</summary>
	public static void click(TableScene scene, params string[] commands)
	{
		foreach (string c in commands)
		{
			Assert.Null(scene.command(c));
		}
	}

	/// <summary>Loose cards, not dealt by a table, for the rule tests.</summary>
	public static List<Card> cards(string list)
	{
		Engine.Clear();
		List<Card> result = new List<Card>();
		foreach (SimpleCard s in SimpleCard.parser(list))
		{
			Card c = new GameObject(s.toCacheString()).AddComponent<Card>();
			c.init(s.getSuit(), s.getRank());
			result.Add(c);
		}
		return result;
	}

	public static string text(IEnumerable<Card> list)
	{
		return string.Join(",", list.Select(c => c.toCacheString()));
	}

	/// <summary>What the program prints on standard output while the action runs.</summary>
	public static string stdout(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(old);
		}
		return w.ToString();
	}
}
