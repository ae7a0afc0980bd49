// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform, Behaviour
// and MonoBehaviour. Not the engine itself; just what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's object model: each GameObject joins the engine's scene list and gets a
	/// Transform as its first component, and engine messages reach its MonoBehaviours by
	/// reflection.
	/// </summary>
	public class Object
	{
		private string objectName;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public static implicit operator bool(Object o)
		{
			// This stub only checks for null; Unity's operator also gives false for a destroyed
			// object.
			return !ReferenceEquals(o, null);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		private bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			AddComponent<Transform>();
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
			if (value)
			{
				Engine.awaken(this);
			}
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (activeInHierarchy)
			{
				Engine.awaken(this);
			}
			return component;
		}

		/// <summary>
		/// Calls the named method, whatever its access level, on every behaviour of this object.
		/// </summary>
		public void SendMessage(string methodName)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null)
				{
					b.call(methodName);
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		private Transform parentTransform;
		private readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Vector3 position
		{
			// This stub only adds the offsets; Unity's position also applies the parents' rotation
			// and scale.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.startCoroutine(this, routine);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}

		/// <summary>
		/// Runs an engine message such as Awake or Start; one that returns IEnumerator runs as a
		/// coroutine. As in Unity, an exception is logged and the frame goes on.
		/// </summary>
		internal void call(string methodName)
		{
			System.Reflection.MethodInfo method = Engine.findMethod(GetType(), methodName);
			if (method == null)
			{
				return;
			}
			try
			{
				IEnumerator routine = method.Invoke(this, null) as IEnumerator;
				if (routine != null)
				{
					StartCoroutine(routine);
				}
			}
			catch (System.Reflection.TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}
	}
}
