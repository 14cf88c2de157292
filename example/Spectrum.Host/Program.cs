// The console host: it does Unity's part for the game. It builds the scene, runs frames and turns
// typed commands into what a player's touches, keys and the NData bindings would do.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Teltafen.Spectrum;
using UnityEngine;

namespace Spectrum.Host
{
	public static class Program
	{
		private const float FrameTime = 1f / 60f;

		public static int Main(string[] args)
		{
			InstallerOptions options = new InstallerOptions { EnableDebug = true };
			DebugFlags flags = new DebugFlags { EnablePackLocking = true, EnableLevelLocking = true };
			string data = "persistent";
			bool dummy = false;
			Application.platform = RuntimePlatform.Android;

			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
				case "--platform":
					Application.platform = args[++i] == "ios" ? RuntimePlatform.IPhonePlayer : RuntimePlatform.Android;
					break;
				case "--data":
					data = args[++i];
					break;
				case "--option":
					SetOption(options, flags, args[++i]);
					break;
				case "--dummy":
					dummy = true;
					break;
				default:
					Console.Error.WriteLine("usage: Spectrum.Host [--platform android|ios] [--data DIR] [--option NAME=VALUE] [--dummy]");
					return 2;
				}
			}

			Application.persistentDataPath = Path.GetFullPath(data);
			Directory.CreateDirectory(Application.persistentDataPath);

			Scene scene = dummy ? Scene.BuildDummy() : Scene.Build(options, flags);
			// The first screen stays up for a moment before the first command, as a person looks at it.
			Run(scene, "wait 1");

			string line;
			while ((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				Console.WriteLine("> " + line);
				if (line == "quit")
					break;
				Run(scene, line);
			}

			// As when Unity quits: the composition root disposes.
			EngineLoop.Broadcast("OnApplicationQuit", null);
			return 0;
		}

		private static void SetOption(InstallerOptions options, DebugFlags flags, string assignment)
		{
			string[] parts = assignment.Split('=');
			FieldInfo field = typeof(InstallerOptions).GetField(parts[0]);
			object target = options;
			if (field == null)
			{
				field = typeof(DebugFlags).GetField(parts[0]);
				target = flags;
			}
			if (field == null)
				throw new ArgumentException("no option " + parts[0]);
			field.SetValue(target, bool.Parse(parts[1]));
		}

		/// <summary>
		/// Runs one command, then one frame (or, for wait, the frames of that time).
		/// </summary>
		public static void Run(Scene scene, string line)
		{
			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			int frames = 1;
			try
			{
				switch (words[0])
				{
				case "show":
					Show.Print(scene);
					break;
				case "call":
					scene.Root.Call(words[1]);
					break;
				case "set":
					Set(scene, words[1], words[2]);
					break;
				case "press":
					Press(GameObject.Find(string.Join(" ", words.Skip(1))), string.Join(" ", words.Skip(1)));
					break;
				case "tap":
					Tap(scene, words[1], words[2]);
					break;
				case "key":
					Input.SimulateKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
					break;
				case "touches":
					Input.SimulateTouches(int.Parse(words[1]));
					break;
				case "wait":
					frames = (int)Math.Ceiling(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime);
					break;
				case "focus":
					EngineLoop.Broadcast("OnApplicationFocus", bool.Parse(words[1]));
					break;
				default:
					Console.WriteLine("unknown command: " + words[0]);
					break;
				}
				for (int i = 0; i < frames; i++)
					EngineLoop.Frame(FrameTime);
			}
			catch (Exception e)
			{
				while (e.InnerException != null)
					e = e.InnerException;
				Console.WriteLine("error: " + e.Message);
			}
		}

		/// <summary>
		/// A bound toggle or property; the three colour toggles form an NGUI toggle group.
		/// </summary>
		private static void Set(Scene scene, string path, string value)
		{
			string[] group = { "UIControls.RedColor", "UIControls.GreenColor", "UIControls.BlueColor" };
			if (group.Contains(path) && value == "true")
			{
				foreach (string other in group.Where(p => p != path))
					scene.Root.Set(other, "false");
			}
			scene.Root.Set(path, value);
		}

		/// <summary>
		/// Presses and releases the object's button, as a touch on it would.
		/// </summary>
		private static void Press(GameObject target, string name)
		{
			UIButton button = target == null ? null : target.GetComponent<UIButton>() ?? target.GetComponentInChildren<UIButton>();
			if (button == null)
			{
				Console.WriteLine("no button: " + name);
				return;
			}
			if (!button.isEnabled)
			{
				Console.WriteLine("button disabled: " + name);
				return;
			}
			button.gameObject.SendMessage("OnPress", true);
			button.gameObject.SendMessage("OnPress", false);
			button.gameObject.SendMessage("OnClick");
		}

		private static void Tap(Scene scene, string row, string column)
		{
			string prefix = "Tile " + row + "," + column + " ";
			SpectrumTileHook tile = Show.Tiles(scene).FirstOrDefault(t => t.name.StartsWith(prefix));
			Press(tile == null ? null : tile.BtnTile.gameObject, prefix.Trim());
		}
	}
}
