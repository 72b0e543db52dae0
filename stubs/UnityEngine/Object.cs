// Stand-in for the Unity engine's objects and player loop: it wakes, enables, updates and
// destroys the scripts, calling their messages by name as the engine does. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideAndDontSave = 61 }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		public string name;
		public HideFlags hideFlags;
		internal bool destroyed;

		static bool Alive(Object o) => !(o is null) && !o.destroyed;

		// A destroyed object compares equal to null and is false as a bool, as in the engine.
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();

		// Takes effect at once, not at the end of the frame.
		public static void Destroy(Object o)
		{
			if (o is GameObject go)
				EngineLoop.Destroy(go);
		}

		/// <summary>An active copy with copies of the original's components and their field values.</summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
			copy.transform.position = position;
			copy.components.AddRange(original.components.Where(c => !(c is Transform)).Select(c => c.Clone(copy)));
			EngineLoop.Refresh(copy);
			return copy;
		}

		public static Object FindObjectOfType(Type type) =>
			EngineLoop.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

		public static T[] FindObjectsOfType<T>() where T : Object =>
			EngineLoop.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name = "New Game Object", params Type[] components)
		{
			this.name = name;
			EngineLoop.objects.Add(this);
			transform = AddComponent<Transform>();
			foreach (var type in components)
				AddComponent(type);
		}

		public bool activeSelf => active;

		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			EngineLoop.Refresh(this);
		}

		public bool CompareTag(string tag) => this.tag == tag;

		/// <summary>A Transform subtype replaces the object's transform, so add it before parenting.</summary>
		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			if (component is Transform t)
			{
				components.Remove(transform);
				transform = t;
			}
			components.Add(component);
			EngineLoop.Refresh(this);
			return component;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>Calls the method on every script of this object, with the value when it takes one.</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (var c in components.OfType<MonoBehaviour>().ToArray())
				received |= EngineLoop.Call(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>The active object whose path from its root ends with the given name or path.</summary>
		public static GameObject Find(string name) =>
			EngineLoop.objects.FirstOrDefault(g => g.activeInHierarchy && ("/" + g.Path()).EndsWith("/" + name));

		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			EngineLoop.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

		public string Path() => transform.parent == null ? name : transform.parent.gameObject.Path() + "/" + name;
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool awoken, live, started;

		public Transform transform => gameObject.transform;

		public bool CompareTag(string tag) => gameObject.CompareTag(tag);

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
			{
				var found = t.gameObject.GetComponent<T>();
				if (found != null)
					return found;
			}
			return default;
		}

		internal Component Clone(GameObject owner)
		{
			var copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			copy.awoken = copy.live = copy.started = false;
			return copy;
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 position;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				EngineLoop.Refresh(gameObject);
			}
		}

		// Rotation isn't kept, since nothing is drawn; turning about its own position moves nothing.
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
		}
	}

	public class RectTransform : Transform
	{
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class MonoBehaviour : Component
	{
		/// <summary>Runs the coroutine at once up to its first yield.</summary>
		public void StartCoroutine(IEnumerator routine) => EngineLoop.Start(this, routine);

		public void StopAllCoroutines() => EngineLoop.routines.RemoveAll(r => r.owner == this && r.body != null);

		public void Invoke(string methodName, float time) =>
			EngineLoop.routines.Add(new EngineLoop.Routine { owner = this, method = methodName, at = EngineLoop.time + time });

		public static void print(object message) => Debug.Log(message);
	}

	/// <summary>
	/// The host's side of the engine: runs frames of one length, the fixed physics step unless a
	/// test sets another, and tears a scene down.
	/// </summary>
	public static class EngineLoop
	{
		public static float frameLength = Time.fixedDeltaTime;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static double time;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>A coroutine (body) or an Invoke (method), due at a game time.</summary>
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public string method;
			public double at;
		}

		/// <summary>Runs frames until that much game time has passed.</summary>
		public static void Run(float seconds)
		{
			double end = time + seconds - 1e-6;
			while (time < end)
				Frame();
		}

		/// <summary>One frame: Start where it is due, then Update, then the Invokes and coroutines that are due.</summary>
		public static void Frame()
		{
			time += frameLength;
			Time.time = (float)time;
			Time.deltaTime = frameLength;
			foreach (var b in Live().Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			foreach (var b in Live())
				if (b.live)
					Call(b, "Update");
			foreach (var r in routines.Where(r => r.at <= time + 1e-6).ToArray())
			{
				if (!routines.Contains(r))
					continue;
				if (r.body != null)
					Step(r);
				else if (routines.Remove(r) && !r.owner.destroyed)
					Call(r.owner, r.method);
			}
		}

		/// <summary>Destroys every object and sets the clock back to 0 and the frame length to the fixed step.</summary>
		public static void Reset()
		{
			foreach (var g in objects.Where(g => g.transform.parent == null).ToArray())
				Destroy(g);
			objects.Clear();
			routines.Clear();
			time = 0;
			Time.time = Time.deltaTime = 0;
			frameLength = Time.fixedDeltaTime;
		}

		static MonoBehaviour[] Live() => objects.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.live).ToArray();

		internal static void Start(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r)
		{
			if (!r.body.MoveNext())
				routines.Remove(r);
			else
				r.at = time + (r.body.Current is WaitForSeconds w ? w.seconds : frameLength / 2);
		}

		/// <summary>
		/// Awake once, when the object is first active in the hierarchy, and OnEnable each time it
		/// becomes so; OnDisable, and an end to its coroutines, when it stops being so.
		/// </summary>
		internal static void Refresh(GameObject go)
		{
			foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
			{
				if (go.activeInHierarchy && !b.live)
				{
					if (!b.awoken)
					{
						b.awoken = true;
						Call(b, "Awake");
					}
					if (!go.activeInHierarchy || b.live)
						continue;
					b.live = true;
					Call(b, "OnEnable");
				}
				else if (!go.activeInHierarchy && b.live)
				{
					b.live = false;
					routines.RemoveAll(r => r.owner == b && r.body != null);
					Call(b, "OnDisable");
				}
			}
			foreach (var t in go.transform.children.ToArray())
				Refresh(t.gameObject);
		}

		internal static void Destroy(GameObject go)
		{
			foreach (var t in go.transform.children.ToArray())
				Destroy(t.gameObject);
			go.destroyed = true;
			Refresh(go);
			foreach (var c in go.components)
				c.destroyed = true;
			go.transform.parent?.children.Remove(go.transform);
			objects.Remove(go);
			routines.RemoveAll(r => r.owner.gameObject == go);
		}

		/// <summary>Calls a script's method by name, private ones too, as the engine does; false when it has none.</summary>
		internal static bool Call(Component c, string name, object arg = null)
		{
			var key = (c.GetType(), name);
			if (!methods.TryGetValue(key, out var m))
				methods[key] = m = c.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (m == null)
				return false;
			try
			{
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				// As in the engine, a script's exception is logged and the frame goes on.
				Debug.LogError(e.InnerException);
			}
			return true;
		}
	}
}
