// Stand-in for the Unity engine's services: Debug (to standard error), PlayerPrefs (kept in a file),
// WWW (http(s) and file:// downloads), Application, SystemInfo and Random.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("ERROR: " + message);
		}
	}

	/// <summary>
	/// Keys and values kept in a JSON file, written on every change so they survive a restart.
	/// </summary>
	public static class PlayerPrefs
	{
		private static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-playerprefs.json");
		private static Dictionary<string, string> values;

		public static string path
		{
			get { return file; }
			set
			{
				file = value;
				values = null;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return int.TryParse(GetString(key, null), out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			SetString(key, value.ToString());
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string value;
			return load().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			load()[key] = value;
			save();
		}

		public static void DeleteKey(string key)
		{
			if (load().Remove(key))
			{
				save();
			}
		}

		private static Dictionary<string, string> load()
		{
			if (values == null)
			{
				values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
			}
			return values;
		}

		private static void save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			File.WriteAllText(file, JsonSerializer.Serialize(values));
		}
	}

	/// <summary>
	/// A download started at once: file:// is read in place, http(s) goes through HttpClient in the
	/// background. error is null on success.
	/// </summary>
	public class WWW
	{
		private static readonly HttpClient client = new HttpClient();
		private readonly Task download;
		private byte[] data;
		private string failure;

		public WWW(string url)
		{
			if (string.IsNullOrEmpty(url))
			{
				failure = "empty url";
			}
			else if (url.StartsWith("file://"))
			{
				try
				{
					data = File.ReadAllBytes(new Uri(url).LocalPath);
				}
				catch (Exception e)
				{
					failure = e.Message;
				}
			}
			else
			{
				download = Task.Run(async () =>
				{
					try
					{
						data = await client.GetByteArrayAsync(url);
					}
					catch (Exception e)
					{
						failure = e.Message;
					}
				});
			}
		}

		public bool isDone
		{
			get { return download == null || download.IsCompleted; }
		}

		public string error
		{
			get { return isDone ? failure : null; }
		}

		public string text
		{
			get { return data == null ? string.Empty : Encoding.UTF8.GetString(data); }
		}

		public Texture2D texture
		{
			get { return new Texture2D(data); }
		}
	}

	public static class Application
	{
		/// <summary>The scene last asked for by LoadLevel.</summary>
		public static string loadedLevelName;

		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
		}

		/// <summary>The phone's browser: the link is printed.</summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("[browser] " + url);
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return Environment.MachineName; }
		}

		public static string deviceModel
		{
			get { return Environment.OSVersion.Platform + "-" + System.Runtime.InteropServices.RuntimeInformation.OSArchitecture; }
		}
	}

	public static class Random
	{
		private static readonly System.Random random = new System.Random();

		/// <summary>max is excluded; min comes back when min == max.</summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : random.Next(min, max);
		}

		public static float value
		{
			get { return (float)random.NextDouble(); }
		}
	}
}
