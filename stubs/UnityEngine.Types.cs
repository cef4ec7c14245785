// Stand-in for Unity's value types, services and plain components (not Unity's code): only the members the game's
// scripts call. The camera is orthographic over a portrait 720x1280 screen; nothing is drawn, played or simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;

		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero
		{
			get { return new Vector2(0f, 0f); }
		}

		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}

		public override string ToString()
		{
			return string.Format("({0:F2}, {1:F2})", x, y);
		}
	}

	public struct Vector3
	{
		public float x;

		public float y;

		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero
		{
			get { return new Vector3(0f, 0f, 0f); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public override string ToString()
		{
			return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Bounds
	{
		public Vector3 size;
	}

	public struct Color
	{
		public float r;

		public float g;

		public float b;

		public float a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString()
		{
			return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public enum FontStyle
	{
		Normal,
		Bold
	}

	public enum TextureFormat
	{
		RGBA32
	}

	public enum KeyCode
	{
		Escape
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Math.Clamp(t, 0f, 1f);
		}

		public static float Abs(float f)
		{
			return Math.Abs(f);
		}
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 0 and reseeded by Engine.Clear, so every run draws the same numbers. Unity
		/// seeds its generator differently at each start.
		/// </summary>
		internal static System.Random generator = new System.Random(0);

		public static int Range(int min, int max)
		{
			return max <= min ? min : generator.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)generator.NextDouble();
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept in memory for this process only, while Unity saves preferences to disk between
		/// runs.
		/// </summary>
		private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key)
		{
			return values.TryGetValue(key, out object value) && value is int i ? i : 0;
		}

		public static float GetFloat(string key)
		{
			return values.TryGetValue(key, out object value) && value is float f ? f : 0f;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			values[key] = value;
		}

		public static void DeleteAll()
		{
			values.Clear();
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			// Gives the machine name here, not Unity's per-device identifier.
			get { return Environment.MachineName; }
		}
	}

	public static class Input
	{
		// No keyboard here: the player's input reaches the game as EasyTouch gestures.
		public static bool GetKeyDown(KeyCode key)
		{
			return false;
		}
	}

	public class Camera : Component
	{
		private const float Height = 20f;

		private const float ScreenWidth = 720f;

		private const float ScreenHeight = 1280f;

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * Height * ScreenWidth / ScreenHeight, p.y + (v.y - 0.5f) * Height, p.z + v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 v)
		{
			return ViewportToWorldPoint(new Vector3(v.x / ScreenWidth, v.y / ScreenHeight, v.z));
		}
	}

	public class Sprite : Object
	{
		public Bounds bounds;
	}

	public class Texture2D : Object
	{
		public TextureFormat format;
	}

	public class Material : Object
	{
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;

		public Bounds bounds
		{
			get { return sprite == null ? new Bounds() : sprite.bounds; }
		}
	}

	public class BoxCollider2D : Component
	{
		public Vector2 size;

		public Vector2 offset;
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class Collision
	{
	}

	public class AudioSource : Component
	{
		private bool paused;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			paused = false;
		}

		public void Stop()
		{
			isPlaying = false;
			paused = false;
		}

		public void Pause()
		{
			if (isPlaying)
			{
				paused = true;
				isPlaying = false;
			}
		}

		public void UnPause()
		{
			if (paused)
			{
				Play();
			}
		}
	}
}
