// The scene that Unity would load, built in code since no scene file is written: the UI root
// with its NData context, the panels with their hooks, the hidden debug panel, the prefabs, the
// audio prefab and the installer with its inspector values under the composition root.
using System;
using System.Collections.Generic;
using System.Reflection;
using Teltafen;
using Teltafen.Spectrum;
using UnityEngine;
using Zenject;

namespace Spectrum.Host
{
	public class Scene
	{
		/// <summary>
		/// Array fields of the hooks and the sizes the scene gives them.
		/// </summary>
		private static readonly Dictionary<string, int> ArraySizes = new Dictionary<string, int>
		{
			{ "Clips", 4 }, { "Ratings", 3 }, { "BtnsActions", 3 }, { "TipGroups", 2 }, { "particles", 1 }
		};

		public NguiRootContext Root;
		public SpectrumUIPanels Panels;
		public SpectrumUIDebugHook DebugHook;
		public CompositionRoot Composition;
		public bool Dummy;

		public static Scene Build(InstallerOptions options, DebugFlags flags)
		{
			Scene scene = new Scene();
			GameObject world = new GameObject("Scene");
			world.SetActive(false);

			// Prefabs are assets, not scene objects: kept under an inactive holder.
			GameObject assets = Child(world, "Prefabs");
			assets.SetActive(false);

			GameObject root = Child(world, "UI Root");
			scene.Root = root.AddComponent<NguiRootContext>();

			SpectrumUIPanels panels = new SpectrumUIPanels();
			panels.Root = root;
			panels.Menu = Hook<SpectrumUIMenuHook>(world, "Menu").gameObject;
			panels.Packs = Hook<SpectrumUIPacksHook>(world, "Packs").gameObject;
			panels.Levels = Hook<SpectrumUILevelsHook>(world, "Levels").gameObject;
			panels.Game = Hook<SpectrumUIControlsHook>(world, "Game").gameObject;
			panels.Results = Hook<SpectrumUIResultsHook>(world, "Results").gameObject;
			panels.Settings = Hook<SpectrumUISettingsHook>(world, "Settings").gameObject;
			panels.Credits = Hook<SpectrumUICreditsHook>(world, "Credits").gameObject;
			panels.Files = Hook<SpectrumUIFilesHook>(world, "Files").gameObject;
			scene.Panels = panels;

			SpectrumUIMenuHook menu = panels.Menu.GetComponent<SpectrumUIMenuHook>();
			menu.ColorBase = Color.white;
			menu.ColorLights = new Color[] { SpectrumColor.Red.GetColor(), SpectrumColor.Green.GetColor(), SpectrumColor.Blue.GetColor() };

			SpectrumUIControlsHook controls = panels.Game.GetComponent<SpectrumUIControlsHook>();
			controls.GridTiles.cellWidth = controls.GridTiles.cellHeight = 60f;
			controls.GridBulbs.cellWidth = controls.GridBulbs.cellHeight = 40f;
			controls.BtnNext.gameObject.AddComponent<LeanTweener>();

			foreach (UIWidget star in panels.Results.GetComponent<SpectrumUIResultsHook>().Ratings)
			{
				star.alpha = 0f;
				star.gameObject.AddComponent<LeanTweenAlpha>();
			}

			// The code hides the Google Play and Game Center buttons by their parent row.
			SpectrumUIFilesHook files = panels.Files.GetComponent<SpectrumUIFilesHook>();
			files.BtnGooglePlay.transform.parent = Child(panels.Files, "RowGooglePlay").transform;
			files.BtnGameCenter.transform.parent = Child(panels.Files, "RowGameCenter").transform;

			scene.DebugHook = Hook<SpectrumUIDebugHook>(root, "Debug");
			scene.DebugHook.PanelDebug.alpha = 0f;

			SpectrumUIPrefabs prefabs = new SpectrumUIPrefabs();
			prefabs.Pack = Hook<SpectrumPackHook>(assets, "Pack");
			prefabs.Pack.gameObject.AddComponent<NguiItemDataContext>();
			prefabs.Pack.gameObject.AddComponent<LeanTweener>();
			prefabs.Level = Hook<SpectrumLevelHook>(assets, "Level");
			prefabs.Level.gameObject.AddComponent<NguiItemDataContext>();
			prefabs.Level.gameObject.AddComponent<LeanTweener>();
			prefabs.Tile = Hook<SpectrumTileHook>(assets, "Tile");
			prefabs.Tile.gameObject.AddComponent<TeltafenWidgetHelper>();
			// A new tile shows no symbol, no bulb and no stripes until its tile class sets them.
			prefabs.Tile.LabelTile.alpha = 0f;
			prefabs.Tile.LabelLight.alpha = 0f;
			prefabs.Tile.SpriteStripes.enabled = false;
			prefabs.Confetti = Hook<SpectrumConfettiHook>(assets, "Confetti");
			// A one-shot drop: the particles fall for three seconds, then the animator ends.
			prefabs.Confetti.particles[0].autodestruct = true;
			prefabs.Confetti.particles[0].lifetime = 3f;

			SpectrumGameComponents components = new SpectrumGameComponents();
			SpectrumAudioHook audio = Hook<SpectrumAudioHook>(assets, "Audio");
			audio.SourceMusic.clip = new AudioClip("Music");
			components.AudioPrefab = audio.gameObject;

			GameObject compositionObject = Child(world, "CompositionRoot");
			SpectrumInstaller installer = compositionObject.AddComponent<SpectrumInstaller>();
			installer.Options = options;
			installer.DebugFlags = flags;
			installer.Panels = panels;
			installer.Prefabs = prefabs;
			installer.Components = components;
			scene.Composition = compositionObject.AddComponent<CompositionRoot>();
			scene.Composition.Installers = new MonoInstaller[] { installer };

			// As the scene loads: Awake on every object, the composition root's last.
			world.SetActive(true);

			// The red toggle starts checked, and NData's binding hands that to the context.
			scene.Root.Set("UIControls.RedColor", "true");
			return scene;
		}

		/// <summary>
		/// The panel test scene: the UI root and the dummy controller, nothing else.
		/// </summary>
		public static Scene BuildDummy()
		{
			Scene scene = new Scene();
			scene.Dummy = true;
			GameObject world = new GameObject("Scene");
			world.SetActive(false);
			scene.Root = Child(world, "UI Root").AddComponent<NguiRootContext>();
			Child(world, "Dummy").AddComponent<SpectrumUIDummyController>().Root = scene.Root;
			world.SetActive(true);
			return scene;
		}

		private static GameObject Child(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.parent = parent.transform;
			return child;
		}

		/// <summary>
		/// A hook object whose inspector fields are filled with child objects named after them.
		/// </summary>
		private static T Hook<T>(GameObject parent, string name) where T : Component
		{
			T hook = Child(parent, name).AddComponent<T>();
			foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				object value = Make(hook.gameObject, field.FieldType, field.Name);
				int size;
				if (field.FieldType.IsArray && ArraySizes.TryGetValue(field.Name, out size))
				{
					Array array = Array.CreateInstance(field.FieldType.GetElementType(), size);
					for (int i = 0; i < size; i++)
						array.SetValue(Make(hook.gameObject, field.FieldType.GetElementType(), field.Name + i), i);
					value = array;
				}
				if (value != null)
					field.SetValue(hook, value);
			}
			return hook;
		}

		private static object Make(GameObject parent, Type type, string name)
		{
			if (type == typeof(GameObject))
				return Child(parent, name);
			if (typeof(Component).IsAssignableFrom(type))
				return Child(parent, name).AddComponent(type);
			if (type == typeof(AudioClip))
				return new AudioClip(name);
			return null;
		}
	}
}
