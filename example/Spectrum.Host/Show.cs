// What the screen shows, as text: the panel on screen and what its widgets and bound contexts hold.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Teltafen.Spectrum;
using UnityEngine;

namespace Spectrum.Host
{
	public static class Show
	{
		public static void Print(Scene scene)
		{
			// CurrentPanel comes back from the root context boxed as an int; the cast to UIPanels
			// only adds its name. A dummy scene has no Panels or DebugHook, so it stops after this
			// line.
			int panel = (int)scene.Root.Get("CurrentPanel");
			Console.WriteLine("panel: " + panel + " (" + (UIPanels)panel + ")");
			if (scene.Dummy)
				return;

			SpectrumUIPanels panels = scene.Panels;
			// Panels with no case here, such as Credits, print only the panel line and the debug
			// section below.
			switch ((UIPanels)panel)
			{
			case UIPanels.Menu:
				SpectrumUIMenuHook menu = panels.Menu.GetComponent<SpectrumUIMenuHook>();
				// Trim('\n') drops leading and trailing line breaks only, so a title split across
				// lines inside a label keeps its inner breaks.
				Console.WriteLine("  title: " + menu.LabelTop.text.Trim('\n') + " | " + menu.LabelBottom.text.Trim('\n'));
				break;
			case UIPanels.Packs:
				Items(panels.Packs.GetComponent<SpectrumUIPacksHook>().GridPacks);
				break;
			case UIPanels.Levels:
				SpectrumUILevelsHook levels = panels.Levels.GetComponent<SpectrumUILevelsHook>();
				Console.WriteLine("  pack: " + levels.LabelPack.text);
				Items(levels.GridLevels);
				break;
			case UIPanels.Game:
				Board(scene);
				break;
			case UIPanels.Results:
				SpectrumUIResultsHook results = panels.Results.GetComponent<SpectrumUIResultsHook>();
				Console.WriteLine("  result: " + results.LabelResult.text);
				Console.WriteLine("  description: " + scene.Root.Get("UIResults.Description"));
				// Scene.Build starts each star at alpha 0 with a LeanTweenAlpha on it, so only
				// stars that have faded in are counted.
				Console.WriteLine("  stars: " + results.Ratings.Count(w => w.alpha > 0f));
				break;
			case UIPanels.Settings:
				Console.WriteLine("  music: " + scene.Root.Get("UISettings.Music") + ", effects: " + scene.Root.Get("UISettings.Effects")
					+ ", reset allowed: " + scene.Root.Get("UISettings.AllowReset"));
				break;
			case UIPanels.Files:
				Files(scene);
				break;
			}

			SpectrumUIDebugHook debug = scene.DebugHook;
			// Scene.Build hides the debug panel at alpha 0, so the log prints only once something
			// raises it; empty lines in the label are skipped.
			if (debug.PanelDebug.alpha > 0f)
			{
				Console.WriteLine("  debug panel shown, log:");
				foreach (string line in debug.LabelDebug.text.Split('\n').Where(l => l.Length > 0))
					Console.WriteLine("    " + line);
			}
		}

		/// <summary>
		/// The tile objects on the board, in grid order.
		/// </summary>
		public static IEnumerable<SpectrumTileHook> Tiles(Scene scene)
		{
			UIGrid grid = scene.Panels.Game.GetComponent<SpectrumUIControlsHook>().GridTiles;
			// Yields lazily, so the grid is read when the caller enumerates; inactive children and
			// children without a tile hook are skipped.
			foreach (Transform child in grid.transform)
			{
				SpectrumTileHook tile = child.GetComponent<SpectrumTileHook>();
				if (tile != null && child.gameObject.activeSelf)
					yield return tile;
			}
		}

		/// <summary>
		/// The items of a grid, each with the values its bound context shows.
		/// </summary>
		private static void Items(UIGrid grid)
		{
			foreach (Transform child in grid.transform)
			{
				if (!child.gameObject.activeSelf)
					continue;
				// Each active grid child must carry an NguiItemDataContext, as the pack and level
				// prefabs do; any exception here is caught and printed by Program.Run.
				EZData.Context context = child.GetComponent<NguiItemDataContext>().GetContext();
				Console.WriteLine("  " + child.name + ": " + Bound(context));
			}
		}

		private static string Bound(object context)
		{
			// Lists each public generic property whose name ends in Property, e.g. a NameProperty
			// whose GetValue returns 3 becomes "Name=3".
			IEnumerable<string> values = context.GetType().GetProperties()
				.Where(p => p.Name.EndsWith("Property") && p.PropertyType.IsGenericType)
				.Select(p =>
				{
					object property = p.GetValue(context);
					return p.Name.Substring(0, p.Name.Length - "Property".Length) + "=" + property.GetType().GetMethod("GetValue").Invoke(property, null);
				});
			return string.Join(", ", values);
		}

		private static void Board(Scene scene)
		{
			SpectrumUIControlsHook hook = scene.Panels.Game.GetComponent<SpectrumUIControlsHook>();
			string[] colours = { "Red", "Green", "Blue" };
			// The first colour whose toggle is true; Program.Set keeps the three toggles
			// exclusive, and if none is set the colour prints empty.
			string selected = colours.FirstOrDefault(c => (bool)scene.Root.Get("UIControls." + c + "Color"));
			Console.WriteLine("  bulbs: " + hook.LabelBulbs.text + ", colour: " + selected
				+ (hook.ToggleGreen.gameObject.activeSelf ? "" : " (green hidden)"));

			foreach (SpectrumTileHook tile in Tiles(scene))
			{
				// A bulb is shown only while its label is visible; its colour is matched 0.1
				// darker than the game colour.
				string bulb = tile.LabelLight.alpha > 0f ? " bulb " + ColourName(tile.LabelLight.color, 0.1f) : "";
				Console.WriteLine("  " + tile.name + ": " + ColourName(tile.SpriteTile.color, 0f) + bulb + (tile.TweenPass.Forward ? " pass" : ""));
			}

			// A tip prints only while its tween runs forward, has started, and the top label has
			// text.
			if (hook.TweenTop.Forward && hook.TweenTop.Factor > 0f && hook.LabelTop.text.Length > 0)
				Console.WriteLine("  tip: " + hook.LabelTop.text + (hook.LabelBottom.text.Length > 0 ? " / " + hook.LabelBottom.text : ""));
			if ((bool)scene.Root.Get("UIControls.ShowingHelp"))
				Console.WriteLine("  help shown");
			if (hook.BtnNext.gameObject.activeSelf)
				Console.WriteLine("  next shown");
			// Scene.Build gives the confetti prefab autodestruct with a 3-second lifetime, so this
			// line appears only while a drop is under the game panel.
			if (hook.GetComponentInChildren<SpectrumConfettiHook>() != null)
				Console.WriteLine("  confetti");
		}

		/// <summary>
		/// The game colour a widget is drawn in; the bulb label is drawn a little darker.
		/// </summary>
		private static string ColourName(Color color, float darker)
		{
			// Enum.GetValues returns the colours in ascending value order, so None is tried first
			// and maps to "dark".
			foreach (SpectrumColor c in Enum.GetValues(typeof(SpectrumColor)))
			{
				Color g = c.GetColor();
				// Each channel must lie within 0.01 of the game colour minus darker; e.g. with
				// darker 0.1, a channel of 0.9 matches a game channel of 1.0.
				if (Math.Abs(g.r - darker - color.r) < 0.01f && Math.Abs(g.g - darker - color.g) < 0.01f && Math.Abs(g.b - darker - color.b) < 0.01f)
					return c == SpectrumColor.None ? "dark" : c.ToString();
			}
			// No game colour matched within the tolerance.
			return "grey";
		}

		private static void Files(Scene scene)
		{
			SpectrumUIFilesHook hook = scene.Panels.Files.GetComponent<SpectrumUIFilesHook>();
			SpectrumUIFiles files = (SpectrumUIFiles)scene.Root.Get("UIFiles");
			Console.WriteLine("  status: " + (SpectrumUIFiles.ActionStatus)files.CurrentActionStatus);
			if (files.CurrentActionStatus == (int)SpectrumUIFiles.ActionStatus.Confirm)
				Console.WriteLine("  message: " + files.CurrentConfirmMessage);
			// Found by reflection; if the type has no such property, the result message is not
			// printed.
			PropertyInfo result = files.GetType().GetProperty("CurrentResultMessage");
			if (result != null && files.CurrentActionStatus == (int)SpectrumUIFiles.ActionStatus.Result)
				Console.WriteLine("  message: " + result.GetValue(files));
			// Scene.Build parents the button under a RowGooglePlay object, so the row's active
			// state tells whether the game is showing it.
			if (hook.BtnGooglePlay.transform.parent.gameObject.activeSelf)
			{
				string state = hook.LabelGooglePlayDisconnect.enabled ? "connected" : hook.LabelGooglePlayConnect.text;
				Console.WriteLine("  google play: " + state + (hook.BtnGooglePlay.isEnabled ? "" : " (button disabled)"));
			}
			// Prints enabled only when every action button is enabled; a single disabled one
			// prints disabled.
			Console.WriteLine("  upload, download, merge: " + (hook.BtnsActions.All(b => b.isEnabled) ? "enabled" : "disabled"));
		}
	}
}
