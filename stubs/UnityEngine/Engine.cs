// Stand-in for Unity's engine (UnityEngine): the frame loop, time, input, the application,
// PlayerPrefs, Resources and the debug log. EngineLoop is the part the console host drives in
// place of the Unity player.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Runs frames for the host: time advances, the input given for the frame is seen by Start,
	/// Update and coroutines, then it is cleared.
	/// </summary>
	public static class EngineLoop
	{
		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;

			foreach (MonoBehaviour mb in Running())
			{
				if (!mb.started)
				{
					mb.started = true;
					Invoke(mb, "Start", null);
				}
			}

			foreach (MonoBehaviour mb in Running())
				Invoke(mb, "Update", null);

			foreach (MonoBehaviour mb in behaviours.ToList())
			{
				if (mb.destroyed || !mb.gameObject.activeInHierarchy)
					continue;
				foreach (Coroutine coroutine in mb.coroutines.ToList())
				{
					if (!coroutine.routine.MoveNext())
						mb.coroutines.Remove(coroutine);
				}
			}

			Input.keys.Clear();
			Input.touchCount = 0;
		}

		private static IEnumerable<MonoBehaviour> Running()
		{
			return behaviours.ToList().Where(mb => !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy);
		}

		/// <summary>
		/// Sends a Unity message (OnApplicationFocus, OnApplicationQuit) to every live behaviour.
		/// </summary>
		public static void Broadcast(string message, object arg)
		{
			foreach (MonoBehaviour mb in behaviours.ToList())
			{
				if (!mb.destroyed && mb.awoken)
					Invoke(mb, message, arg);
			}
		}

		/// <summary>
		/// Destroys every object and starts time again, so that tests begin from an empty scene.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in gameObjects.ToList())
				Object.Destroy(go);
			gameObjects.Clear();
			behaviours.Clear();
			Time.time = 0f;
			Time.deltaTime = 0f;
			Input.keys.Clear();
			Input.touchCount = 0;
		}

		internal static void AwakeTree(GameObject go)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>())
			{
				if (!mb.awoken && !mb.destroyed)
				{
					mb.awoken = true;
					Invoke(mb, "Awake", null);
				}
			}
		}

		internal static void Invoke(object target, string name, object arg)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				if (method != null)
				{
					method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { arg });
					return;
				}
			}
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode
	{
		Escape = 27,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		Alpha4 = 52,
		Alpha5 = 53,
		BackQuote = 96
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static int touchCount { get; internal set; }

		public static bool GetKeyDown(KeyCode key)
		{
			return keys.Contains(key);
		}

		/// <summary>
		/// Input for the next frame only, given by the host.
		/// </summary>
		public static void SimulateKeyDown(KeyCode key)
		{
			keys.Add(key);
		}

		public static void SimulateTouches(int count)
		{
			touchCount = count;
		}
	}

	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	/// <summary>
	/// The host sets the data folder, the platform and the reachability that a device would give.
	/// </summary>
	public static class Application
	{
		public static string persistentDataPath { get; set; }
		public static RuntimePlatform platform { get; set; }
		public static NetworkReachability internetReachability { get; set; }
		public static int targetFrameRate { get; set; }

		static Application()
		{
			persistentDataPath = Path.GetFullPath("persistent");
			platform = RuntimePlatform.Android;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("Application: OpenURL " + url);
		}
	}

	public enum ScreenOrientation
	{
		AutoRotation = 5
	}

	public static class Screen
	{
		public static ScreenOrientation orientation { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
	}

	/// <summary>
	/// Kept in playerprefs.json under persistentDataPath and written on every change, so settings
	/// last between runs.
	/// </summary>
	public static class PlayerPrefs
	{
		private static string _loadedPath;
		private static Dictionary<string, string> _values;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				if (_loadedPath != FilePath)
				{
					_loadedPath = FilePath;
					_values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
						: new Dictionary<string, string>();
				}
				return _values;
			}
		}

		private static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static int GetInt(string key)
		{
			int value;
			return HasKey(key) && int.TryParse(Values[key], out value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value.ToString();
			Save();
		}

		public static string GetString(string key)
		{
			return HasKey(key) ? Values[key] : string.Empty;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
			Save();
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	/// <summary>
	/// Loads text assets from the Resources folder that the build copies beside the program.
	/// </summary>
	public static class Resources
	{
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!File.Exists(file))
				return null;
			return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}
	}

	/// <summary>
	/// Unity's log goes to the standard error stream, apart from what the player sees.
	/// </summary>
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine("Debug: " + message);
		}

		public static void LogWarning(object message)
		{
			Console.Error.WriteLine("Debug warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Debug error: " + message);
		}
	}
}
