// The table scene as Unity would load it, built in code: the Table with its serialized references,
// four seats (seat 0 the human), the pot grids, the buttons, the labels, the house ad and DebugCards.
// It also draws the screen as text and turns typed commands into clicks.
using System;
using System.Reflection;
using System.Text;
using SouthernPoker;
using UnityEngine;

/// <summary>
/// Builds the four-seat table in code and drives it from typed lines: runUntilHumanActs advances
/// frames, screen prints the state, and command turns a line into a click on a button or on one of
/// the human's cards.
/// </summary>
public class TableScene
{
	/// <summary>
	/// Each frame advances the engine by 0.05 s, so twenty frames make one second of game time.
	/// </summary>
	public const float FRAME_TIME = 0.05f;
	/// <summary>
	/// Real-time cap on one runUntilHumanActs call, measured by a stopwatch rather than by counting
	/// frames.
	/// </summary>
	public const int MAX_SECONDS = 30;

	public Table table;
	public Player[] players = new Player[4];
	public UIButton play, pass, xam, confirm, noXam, ad;
	public CustomAds customAds;
	public UITexture logo;
	public UIGrid pot, potTemp;
	public ParticleSystem firework;
	public UISprite volumeOn, volumeOff;
	public Transform appTopBanner, appBottomBanner;

	/// <summary>
	/// Builds the scene inactive, sets its references, then activates it as a scene load does.
	/// With useServer, DebugCards loads the config from SPConstant.URL_CONFIG before the first deal.
	/// </summary>
	public static TableScene build(bool useServer)
	{
		TableScene scene = new TableScene();
		GameObject root = new GameObject("Table");
		// The root stays inactive until every reference below is set, and build activates it once
		// at the end.
		root.SetActive(false);
		Table table = scene.table = root.AddComponent<Table>();
		string[] names = { "You", "Bot1", "Bot2", "Bot3" };
		for (int i = 0; i < names.Length; i++)
		{
			Player p = scene.players[i] = add<Player>(root, names[i]);
			p.isBot = i > 0;
			// Seats 0 and 1 both get level 0; Bot2 gets 1 and Bot3 gets 2, which Player turns into
			// 50, 100 and 150.
			p.aggression = (AggressionBot)Math.Max(0, i - 1);
			p.cardGrid = add<UIGrid>(p.gameObject, "hand");
			// A narrow cell, where the grid's default is 200.
			p.cardGrid.cellWidth = 30;
			// Icons start hidden; screen shows a mark for an icon only while it is active itself.
			p.passIcon = child(p.gameObject, "pass", false);
			p.fireIcon = child(p.gameObject, "fire", false);
			p.bao1Icon = child(p.gameObject, "bao1", false);
			p.xamIcon = child(p.gameObject, "xam", false);
			p.newsLabel = add<UILabel>(p.gameObject, "news");
		}
		// The Table gets the scene's own array, so both see the same seats in the same order.
		table.activePlayer = scene.players;
		scene.pot = add<UIGrid>(root, "pot");
		table.potObject = scene.pot.gameObject;
		table.potTempUIGrid = scene.potTemp = add<UIGrid>(root, "potTemp");
		// Each button starts hidden, so humanMustAct stays false until the Table shows one.
		table.playButton = scene.play = button(root, "play", table.playButtonClick);
		table.passButton = scene.pass = button(root, "pass", table.passButtonClick);
		table.xamReportButton = scene.xam = button(root, "xam", table.xamReportButtonClick);
		table.xamReportConfirmButton = scene.confirm = button(root, "confirm", table.xamReportConfirmButtonClick);
		table.noXamButton = scene.noXam = button(root, "noxam", table.noXamButtonClick);
		table.scoreBoard = child(root, "scoreBoard", false);
		table.gameOverLabel = add<UILabel>(root, "gameOver");
		table.debugCards = add<DebugCards>(root, "debugCards");
		table.debugCards.table = table;
		table.debugCards.userServer = useServer;

		set(table, "firework", scene.firework = add<ParticleSystem>(root, "firework"));
		set(table, "volumeOn", scene.volumeOn = add<UISprite>(root, "volumeOn"));
		set(table, "volumeOff", scene.volumeOff = add<UISprite>(root, "volumeOff"));
		set(table, "fireworkSound", clip("firework"));
		set(table, "dealStartCardClip", clip("deal"));
		set(table, "goToPotClip", clip("card"));
		set(table, "AppTopBanner", scene.appTopBanner = child(root, "appTopBanner", true).transform);
		set(table, "AppBottomBanner", scene.appBottomBanner = child(root, "appBottomBanner", true).transform);
		// The house ad starts hidden; screen and the house command check whether it is active
		// before offering or clicking it.
		scene.customAds = add<CustomAds>(root, "customAds");
		scene.customAds.gameObject.SetActive(false);
		set(table, "CustomAds", scene.customAds);
		set(scene.customAds, "logo", scene.logo = add<UITexture>(scene.customAds.gameObject, "logo"));
		// The ad's button sits on the CustomAds object itself, so it is hidden and shown along
		// with the ad.
		scene.ad = scene.customAds.gameObject.AddComponent<UIButton>();
		scene.ad.onClick = scene.customAds.openlink;

		root.SetActive(true);
		return scene;
	}

	private static GameObject child(GameObject parent, string name, bool active)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// The new child is always active; callers that need it hidden deactivate it afterwards.
	/// </summary>
	private static T add<T>(GameObject parent, string name) where T : Component, new()
	{
		return child(parent, name, true).AddComponent<T>();
	}

	private static UIButton button(GameObject parent, string name, Action onClick)
	{
		UIButton b = add<UIButton>(parent, name);
		b.onClick = onClick;
		b.gameObject.SetActive(false);
		return b;
	}

	/// <summary>
	/// Only the name matters: NGUITools.PlaySound prints it.
	/// </summary>
	private static AudioClip clip(string name)
	{
		AudioClip c = new AudioClip();
		c.name = name;
		return c;
	}

	/// <summary>
	/// Sets a private [SerializeField] field, as the scene's serialized data does.
	/// </summary>
	private static void set(object target, string field, object value)
	{
		// If the field is renamed or missing, GetField returns null and this line throws
		// NullReferenceException.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	private static bool shown(UIButton b)
	{
		// activeInHierarchy, so a button under a hidden parent also counts as not shown.
		return b.gameObject.activeInHierarchy;
	}

	public bool humanMustAct()
	{
		// A shown button counts even while it is disabled, and the house ad button is not counted.
		return shown(play) || shown(pass) || shown(xam) || shown(confirm) || shown(noXam);
	}

	public bool backToMenu()
	{
		return Application.loadedLevelName == "MainMenu";
	}

	/// <summary>
	/// Runs frames until the human must act or the menu is asked for: at least one, and for at
	/// most MAX_SECONDS of real time (a download may be pending).
	/// </summary>
	public void runUntilHumanActs()
	{
		System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
		do
		{
			// The do-while runs one frame even when a button is already shown, so the click just
			// sent is processed.
			Engine.RunFrame(FRAME_TIME);
		} while (!humanMustAct() && !backToMenu() && watch.Elapsed.TotalSeconds < MAX_SECONDS);
	}

	public string screen()
	{
		StringBuilder s = new StringBuilder();
		foreach (Player p in players)
		{
			// Bots show only their card count; only the human's cards are listed, with * marking a
			// selected card.
			s.Append(p.name + ": " + p.score + " points, " + p.getCardList().Count + " cards");
			if (!p.isBot)
			{
				s.Append(":");
				foreach (Card c in p.getCardList())
				{
					s.Append(" " + c.toCacheString() + (c.isSelected() ? "*" : string.Empty));
				}
			}
			s.Append(mark(p.passIcon, "pass") + mark(p.bao1Icon, "bao 1") + mark(p.xamIcon, "xam") + mark(p.fireIcon, "<- turn"));
			if (!string.IsNullOrEmpty(p.newsLabel.text))
			{
				s.Append(" (" + p.newsLabel.text + ")");
			}
			s.AppendLine();
		}
		// potTemp holds the current play, and pot's cards appear as "before" only when it has any.
		s.AppendLine("Table:" + cards(potTemp) + (pot.GetChildList().Count > 0 ? "   before:" + cards(pot) : string.Empty));
		s.Append("Buttons:");
		foreach (UIButton b in new UIButton[] { play, pass, xam, confirm, noXam })
		{
			if (shown(b))
			{
				// A shown but disabled button is still listed, marked as disabled.
				s.Append(" " + b.name + (b.isEnabled ? string.Empty : " (disabled)"));
			}
		}
		s.AppendLine();
		if (customAds.gameObject.activeInHierarchy)
		{
			s.AppendLine("House ad" + (logo.mainTexture != null ? " with its logo" : string.Empty) + ": type house to open it");
		}
		return s.ToString();
	}

	private static string mark(GameObject icon, string text)
	{
		return icon.activeSelf ? " [" + text + "]" : string.Empty;
	}

	private static string cards(UIGrid grid)
	{
		string s = string.Empty;
		foreach (Transform t in grid.GetChildList())
		{
			// Every active child must carry a Card; otherwise GetComponent returns null and this
			// line throws.
			s += " " + t.GetComponent<Card>().toCacheString();
		}
		return s;
	}

	/// <summary>
	/// Turns a typed line into a click; returns what to tell the player, or null.
	/// </summary>
	public string command(string line)
	{
		// Keywords are compared in lowercase, so "PLAY" works; any other line is then matched
		// against the hand.
		switch (line.ToLowerInvariant())
		{
			case "play": return click(play);
			case "pass": return click(pass);
			case "xam": return click(xam);
			case "confirm": return click(confirm);
			case "noxam": return click(noXam);
			case "house": return customAds.gameObject.activeInHierarchy ? click(ad) : "No house ad is shown.";
			// The reply says "off" only when NGUITools.soundVolume is exactly 0 after the toggle.
			case "sound": table.toggleVolume(); return "Sound " + (NGUITools.soundVolume == 0 ? "off." : "on.");
			case "finish": table.Finish(); return null;
			case "back": table.BackToMenu(); return null;
		}
		// Only seat 0's hand is searched, ignoring case, so "4C" selects 4c.
		foreach (Card c in players[0].getCardList())
		{
			if (c.toCacheString().Equals(line, StringComparison.OrdinalIgnoreCase))
			{
				// Returns null even for a locked card, since Card.OnClick then does nothing and
				// reports nothing.
				c.gameObject.SendMessage("OnClick");
				return null;
			}
		}
		return "Type a card of your hand (such as 4c), play, pass, xam, confirm, noxam, sound, finish, house or back.";
	}

	private static string click(UIButton b)
	{
		if (!shown(b))
		{
			return b.name + " is not shown.";
		}
		if (!b.isEnabled)
		{
			return b.name + " is disabled.";
		}
		// UIButton.OnClick checks isEnabled again before calling onClick.
		b.gameObject.SendMessage("OnClick");
		return null;
	}
}
