// Stand-in for the Unity engine's player loop: the scene's objects, the engine messages (Awake, Start,
// Update, LateUpdate), coroutines and simulated game time. Engine.RunFrame runs one frame; a frame
// never sleeps. Engine.Clear empties the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<Routine> routines = new List<Routine>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		private static int frameCount;

		private class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public float until;
			public WWW www;
		}

		/// <summary>
		/// One frame of deltaTime seconds: Start for new behaviours, Update, the coroutines that are
		/// due, then LateUpdate. Only behaviours on active objects get frames.
		/// </summary>
		public static void RunFrame(float deltaTime)
		{
			frameCount++;
			Time.time += deltaTime;
			foreach (MonoBehaviour b in live())
			{
				if (!b.started)
				{
					b.started = true;
					b.call("Start");
				}
			}
			foreach (MonoBehaviour b in live())
			{
				b.call("Update");
			}
			foreach (Routine r in routines.ToArray())
			{
				if (!r.owner.gameObject.activeInHierarchy)
				{
					routines.Remove(r);
				}
				else if (r.frame < frameCount && Time.time >= r.until && (r.www == null || r.www.isDone) && !advance(r))
				{
					routines.Remove(r);
				}
			}
			foreach (MonoBehaviour b in live())
			{
				b.call("LateUpdate");
			}
		}

		public static void Clear()
		{
			objects.Clear();
			routines.Clear();
			Time.time = 0;
			frameCount = 0;
		}

		internal static void awaken(GameObject root)
		{
			if (!root.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in root.components.ToArray())
			{
				awake(c as MonoBehaviour);
			}
			Transform t = root.transform;
			for (int i = 0; i < t.childCount; i++)
			{
				awaken(t.GetChild(i).gameObject);
			}
		}

		private static void awake(MonoBehaviour b)
		{
			if (b != null && !b.awoken)
			{
				b.awoken = true;
				b.call("Awake");
			}
		}

		internal static void startCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine();
			r.owner = owner;
			r.body = body;
			if (advance(r))
			{
				routines.Add(r);
			}
		}

		internal static Camera mainCamera()
		{
			foreach (GameObject go in objects)
			{
				Camera cam = go.GetComponent<Camera>();
				if (cam != null && cam.enabled && go.activeInHierarchy)
				{
					return cam;
				}
			}
			return null;
		}

		internal static MethodInfo findMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
						| BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				methods[key] = method;
			}
			return method;
		}

		private static List<MonoBehaviour> live()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					awake(b);
					if (b != null && b.enabled)
					{
						list.Add(b);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Runs the coroutine to its next yield and notes what it waits for: null a frame,
		/// WaitForSeconds game time, WWW its download. A coroutine that throws is logged and ends.
		/// </summary>
		private static bool advance(Routine r)
		{
			try
			{
				if (!r.body.MoveNext())
				{
					return false;
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				return false;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.frame = frameCount;
			r.until = wait == null ? 0 : Time.time + wait.seconds;
			r.www = r.body.Current as WWW;
			return true;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
