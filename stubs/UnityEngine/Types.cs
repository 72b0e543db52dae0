// Stand-in for the Unity engine's maths, time, input, camera and plain components. Nothing is
// drawn or simulated: each visible effect prints one line instead.
using System;
using System.Globalization;
using System.Linq;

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

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);

		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}

	public static class Mathf
	{
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);

		public static float Max(float a, float b) => Math.Max(a, b);
	}

	public static class Random
	{
		// Seeded the same on every start, so that a typed session plays the same way again.
		static readonly System.Random generator = new System.Random(7);

		public static int Range(int min, int max) => generator.Next(min, max);
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime => 0.02f;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
	}

	public class Camera : Component
	{
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault();

		/// <summary>A plain linear mapping: 100 pixels a unit from the camera's position, z the depth in front of it.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3(p.x / 100f, p.y / 100f, p.z);
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		float level = 1;
		public AudioClip clip;

		public float volume
		{
			get => level;
			set => level = Math.Clamp(value, 0f, 1f);
		}

		public void Play() => Console.WriteLine("sound: " + gameObject.name + (clip ? " " + clip.name : ""));
	}

	public class Animator : Component
	{
		public void Play(string stateName) => Console.WriteLine("animation: " + gameObject.name + " " + stateName);
	}

	// Particles are drawn by the renderer, which isn't here.
	public class ParticleSystem : Component
	{
		public void Play()
		{
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity;
	}

	public class Collider : Component
	{
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine(message);
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Image : Component
	{
		float fill = 1;
		public Sprite sprite;

		public float fillAmount
		{
			get => fill;
			set => fill = Math.Clamp(value, 0f, 1f);
		}

		public RectTransform rectTransform => (RectTransform)transform;
	}
}

// src/ only names these two namespaces in a using.
namespace UnityEngine.EventSystems
{
	public class EventSystem : Component
	{
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
	}
}
