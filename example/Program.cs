// The start: plays the engine's part for the table scene. Options: --config URL (the remote config,
// loaded before the first deal) and --resume (continue the saved round).
using System;
using System.Threading;
using UnityEngine;

public class Program
{
	public static void Main(string[] args)
	{
		string config = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--config" && i + 1 < args.Length)
			{
				config = args[++i];
			}
			else if (args[i] == "--resume")
			{
				SPConstant.RESUME = true;
			}
		}
		if (config != null)
		{
			SPConstant.URL_CONFIG = config;
			// The menu's part: it reads the config before it opens the table; a failed read changes nothing.
			WWW www = new WWW(config);
			while (!www.isDone)
			{
				Thread.Sleep(10);
			}
			if (www.error == null)
			{
				MainMenu.paserData(www.text);
			}
		}
		TableScene scene = TableScene.build(config != null);
		while (true)
		{
			scene.runUntilHumanActs();
			if (scene.backToMenu())
			{
				Console.WriteLine("Back to the menu.");
				return;
			}
			Console.WriteLine();
			Console.Write(scene.screen() + "> ");
			string line = Console.ReadLine();
			if (line == null)
			{
				return;
			}
			string reply = scene.command(line.Trim());
			if (reply != null)
			{
				Console.WriteLine(reply);
			}
		}
	}
}
