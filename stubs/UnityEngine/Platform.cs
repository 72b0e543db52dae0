// Stand-in for the Unity engine's platform services (prefs, URLs, screenshots) and for the
// Android device: each call to Java is printed as one line instead of reaching a device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		public static string identifier = "com.example.bottles";

		/// <summary>Where prefs and screenshots are kept; the host sets it.</summary>
		public static string persistentDataPath = Environment.CurrentDirectory;

		public static void OpenURL(string url) => Console.WriteLine("open url: " + url);
	}

	/// <summary>Kept in a file in persistentDataPath, so that they survive a restart.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;
		static string loadedFrom;

		static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

		static Dictionary<string, int> Values
		{
			get
			{
				if (loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					values = File.Exists(FilePath)
						? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
						: new Dictionary<string, int>();
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? v : defaultValue;

		public static void SetInt(string key, int value) => Values[key] = value;

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class ScreenCapture
	{
		// The renderer's part: a blank 1x1 PNG stands in for the screen.
		static readonly byte[] blank = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGP4DwABAQEAsTj2FAAAAABJRU5ErkJggg==");

		public static void CaptureScreenshot(string filename)
		{
			string path = Path.Combine(Application.persistentDataPath, filename);
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllBytes(path, blank);
			Console.WriteLine("screenshot: " + path);
		}
	}

	public delegate void AndroidJavaRunnable();

	/// <summary>
	/// Each call is printed as one line; an object result is a new object named by the call that
	/// made it, a string result is that name; a runnable handed over is run.
	/// </summary>
	public class AndroidJavaObject
	{
		readonly string description;

		public AndroidJavaObject(string className, params object[] args)
		{
			description = args.Length == 0 ? className : "new " + className + Arguments(args);
		}

		public override string ToString() => description;

		public T GetStatic<T>(string fieldName) => Result<T>(description + "." + fieldName);

		public T CallStatic<T>(string methodName, params object[] args) => Call<T>(methodName, args);

		public void Call(string methodName, params object[] args) => Call<object>(methodName, args);

		public T Call<T>(string methodName, params object[] args)
		{
			var result = Result<T>(description + "." + methodName + Arguments(args));
			foreach (var runnable in args.OfType<AndroidJavaRunnable>())
				runnable();
			return result;
		}

		static string Arguments(object[] args) =>
			"(" + string.Join(", ", args.Select(a => a is string s ? "\"" + s + "\"" : a is Delegate ? "runnable" : a)) + ")";

		static T Result<T>(string call)
		{
			Console.WriteLine("android: " + call);
			if (typeof(T) == typeof(string))
				return (T)(object)call;
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(call);
			return default;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
