// Stand-in for the Unity engine's value types, camera, particles, audio clips, textures and script
// attributes: plain data with the few calculations the game's scripts rely on.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one
		{
			get { return new Vector3(1, 1, 1); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
	}

	public record struct Color(float r, float g, float b, float a)
	{
		public static Color gray
		{
			get { return new Color(0.5f, 0.5f, 0.5f, 1); }
		}

		public static Color white
		{
			get { return new Color(1, 1, 1, 1); }
		}
	}

	public record struct Rect(float x, float y, float width, float height);

	public static class Screen
	{
		public static int width
		{
			get { return 1280; }
		}

		public static int height
		{
			get { return 720; }
		}
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;

		public static Camera main
		{
			get { return Engine.mainCamera(); }
		}

		/// <summary>
		/// Orthographic projection: the camera's position is the centre of its viewport, and
		/// orthographicSize world units span half the viewport's height.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float w = rect.width * Screen.width;
			float h = rect.height * Screen.height;
			float pixelsPerUnit = h / 2 / orthographicSize;
			Vector3 c = transform.position;
			return new Vector3(rect.x * Screen.width + w / 2 + (p.x - c.x) * pixelsPerUnit,
				rect.y * Screen.height + h / 2 + (p.y - c.y) * pixelsPerUnit, p.z - c.z);
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class AudioClip : Object
	{
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		private readonly byte[] data;

		public Texture2D(byte[] data)
		{
			this.data = data;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}
