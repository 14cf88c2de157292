/*
 * Serializable groups of scene objects, prefabs and flags are filled in the inspector, and
 * InstallBindings registers them with the Zenject container. It then binds the databases, UI,
 * game, platform and optional debug classes. Many classes are bound as singles, and some are also
 * bound to IInitializable, ITickable or IDisposable so the container starts, ticks and disposes
 * them. A few steps act at install time rather than on resolve: the audio prefab is instantiated,
 * a Tile Cache object is created, an event manager is added to the installer's object and the
 * player database path is computed.
 */
using UnityEngine;
using System;
using Zenject;
using SQLite.Net;
using SQLite.Net.Interop;
using SQLite.Net.Platform.Generic;

namespace Teltafen.Spectrum
{
	/// <summary>
	/// Debug switches bound as an instance; SpectrumUISettings reads EnableAchievementReset to
	/// decide whether achievements are reset.
	/// </summary>
	[Serializable]
	public class DebugFlags
	{
		public bool EnableLevelLocking;
		public bool EnablePackLocking;
		public bool EnableAchievementReset;
		public bool EnableAds;

		public DebugFlags()
		{

		}
	}

	/// <summary>
	/// Scene panels. InstallUI reads each hook with GetComponent on the panel object itself, so
	/// each hook must sit on that object and not on a child.
	/// </summary>
	[Serializable]
	public class SpectrumUIPanels
	{
		public GameObject Root;
		public GameObject Menu;
		public GameObject Packs;
		public GameObject Levels;
		public GameObject Game;
		public GameObject Results;
		public GameObject Settings;
		public GameObject Credits;
		public GameObject Files;

		public SpectrumUIPanels()
		{

		}
	}

	/// <summary>
	/// Prefabs whose hook types are bound as transient prefabs, so each resolve instantiates a new
	/// copy; Confetti feeds the confetti factory.
	/// </summary>
	[Serializable]
	public class SpectrumUIPrefabs
	{
		public SpectrumPackHook Pack;
		public SpectrumLevelHook Level;
		public SpectrumTileHook Tile;
		public SpectrumConfettiHook Confetti;

		public SpectrumUIPrefabs()
		{

		}
	}

	/// <summary>
	/// AudioPrefab is instantiated once during install and must carry a SpectrumAudioHook.
	/// </summary>
	[Serializable]
	public class SpectrumGameComponents
	{
		public GameObject AudioPrefab;

		public SpectrumGameComponents()
		{

		}
	}

	/// <summary>
	/// Binds every class the game constructs. The platform decides the social and cloud classes,
	/// InjectTiles the level generator and EnableDebug the debug panel.
	/// </summary>
	public class SpectrumInstaller : MonoInstaller
	{
		public InstallerOptions Options;
		public DebugFlags DebugFlags;
		public SpectrumUIPanels Panels;
		public SpectrumUIPrefabs Prefabs;
		public SpectrumGameComponents Components;

		public override void InstallBindings()
		{
			Container.Bind<InstallerOptions>().ToInstance(Options);
			Container.Bind<DebugFlags>().ToInstance(DebugFlags);
			Container.Bind<SpectrumUIPanels>().ToInstance(Panels);
			Container.Bind<SpectrumUIPrefabs>().ToInstance(Prefabs);
			Container.Bind<SpectrumGameComponents>().ToInstance(Components);

			InstallDatabases();
			InstallUI();
			InstallGame();
			InstallPlatform();

			if (Options.EnableDebug) {
				// The debug hook is searched for in Root's children, including inactive ones.
				Container.Bind<SpectrumUIDebugHook>().ToInstance(Panels.Root.GetComponentInChildren<SpectrumUIDebugHook>(true));
				Container.Bind<SpectrumUIDebug>().ToSingle();
				Container.Bind<SpectrumDebugController>().ToSingle();
				Container.Bind<IInitializable>().ToSingle<SpectrumUIDebug>();
				Container.Bind<IInitializable>().ToSingle<SpectrumDebugController>();
				Container.Bind<ITickable>().ToSingle<SpectrumUIDebug>();
				Container.Bind<ITickable>().ToSingle<SpectrumDebugController>();
			}
		}

		private void InstallDatabases()
		{
			Container.Bind<ISpectrumMapDatabaseConstants>().ToSingle<SpectrumMapDatabaseConstants>();
			Container.Bind<SpectrumMapSimpleTextParser>().ToSingle();
			Container.Bind<ISpectrumMapDatabase>().ToSingle<SpectrumMapDatabase>();

			// Built by hand so GetPlayerDBPath can be called during install; the same instance is
			// then bound for later resolves.
			SpectrumPlayerDatabaseConstants playerConstants = new SpectrumPlayerDatabaseConstants();
			Container.Bind<ISpectrumPlayerDatabaseConstants>().ToInstance(playerConstants);
			Container.Bind<ISQLitePlatform>().ToSingle<SQLitePlatformGeneric>();
			// The connection's path parameter.
			Container.Bind<string>().ToInstance(playerConstants.GetPlayerDBPath());
			// SQLiteFactory creates SQLiteConnection objects through the container, which can fill
			// a constructor's ISQLitePlatform and string parameters from the two bindings above.
			Container.Bind<IFactory<SQLiteConnection>>().ToSingle<SQLiteFactory<SQLiteConnection>>();
			Container.Bind<ISpectrumPlayerDatabase>().ToSingle<SpectrumPlayerDatabase>();
			// SpectrumPlayerDatabase and SpectrumDatabase are also bound to IDisposable so the
			// container disposes them on shutdown.
			Container.Bind<IDisposable>().ToSingle<SpectrumPlayerDatabase>();
			Container.Bind<SpectrumPackLockManager>().ToSingle();

			Container.Bind<AchievementDatabase>().ToSingle();
			Container.Bind<LeaderboardDatabase>().ToSingle();
			Container.Bind<SpectrumSocialViewModel>().ToSingle();
			Container.Bind<SpectrumDatabase>().ToSingle();
			Container.Bind<IDisposable>().ToSingle<SpectrumDatabase>();
		}

		private void InstallUI()
		{
			// Instantiated immediately, not on first resolve, so the audio object exists as soon
			// as the bindings run.
			GameObject audio = UnityEngine.Object.Instantiate(Components.AudioPrefab);
			Container.Bind<SpectrumAudioHook>().ToInstance(audio.GetComponent<SpectrumAudioHook>());
			Container.Bind<IAudioController>().ToSingle<SpectrumAudioController>();

			Container.Bind<NguiRootContext>().ToInstance(Panels.Root.GetComponent<NguiRootContext>());
			Container.Bind<IUIHelper>().ToSingle<SpectrumUIHelper>();
			Container.Bind<ISupportHelper>().ToSingle<SpectrumSupportHelper>();

			Container.Bind<SpectrumUIMenuHook>().ToInstance(Panels.Menu.GetComponent<SpectrumUIMenuHook>());
			Container.Bind<SpectrumUIPacksHook>().ToInstance(Panels.Packs.GetComponent<SpectrumUIPacksHook>());
			Container.Bind<SpectrumUILevelsHook>().ToInstance(Panels.Levels.GetComponent<SpectrumUILevelsHook>());
			Container.Bind<SpectrumUIControlsHook>().ToInstance(Panels.Game.GetComponent<SpectrumUIControlsHook>());
			Container.Bind<SpectrumUIResultsHook>().ToInstance(Panels.Results.GetComponent<SpectrumUIResultsHook>());
			Container.Bind<SpectrumUISettingsHook>().ToInstance(Panels.Settings.GetComponent<SpectrumUISettingsHook>());
			Container.Bind<SpectrumUICreditsHook>().ToInstance(Panels.Credits.GetComponent<SpectrumUICreditsHook>());
			Container.Bind<SpectrumUIFilesHook>().ToInstance(Panels.Files.GetComponent<SpectrumUIFilesHook>());

			Container.Bind<SpectrumUIMenu>().ToSingle();
			Container.Bind<SpectrumUIPacks>().ToSingle();
			Container.Bind<SpectrumUILevels>().ToSingle();
			Container.Bind<SpectrumUIControls>().ToSingle();
			Container.Bind<SpectrumUIResults>().ToSingle();
			Container.Bind<SpectrumUISettings>().ToSingle();
			Container.Bind<SpectrumUICredits>().ToSingle();
			// Only the menu and levels screens are ticked each frame.
			Container.Bind<ITickable>().ToSingle<SpectrumUIMenu>();
			Container.Bind<ITickable>().ToSingle<SpectrumUILevels>();

			// Transient prefab bindings create a fresh instance of the prefab on every resolve.
			Container.Bind<SpectrumPackHook>().ToTransientPrefab(Prefabs.Pack.gameObject);
			Container.Bind<SpectrumLevelHook>().ToTransientPrefab(Prefabs.Level.gameObject);
			Container.Bind<SpectrumTileHook>().ToTransientPrefab(Prefabs.Tile.gameObject);
			Container.Bind<IFactoryUntyped<SpectrumPack>>().ToSingle<FactoryUntyped<SpectrumPack>>();
			Container.Bind<IFactoryUntyped<SpectrumLevel>>().ToSingle<FactoryUntyped<SpectrumLevel>>();
			// The factory is instantiated with the confetti prefab passed as an extra argument.
			Container.Bind<SpectrumConfettiHook.Factory>().ToMethod(c => c.Instantiate<SpectrumConfettiHook.Factory>(Prefabs.Confetti.gameObject));

			// Created at install time to carry the SpectrumTileCacheAnchor component bound below.
			GameObject cacheAnchor = new GameObject("Tile Cache");
			Container.Bind<SpectrumTileCacheAnchor>().ToInstance(cacheAnchor.AddComponent<SpectrumTileCacheAnchor>());
			// Consumed by UIPackFactory, which calls it with the container on each Create.
			Container.Bind<Func<DiContainer, SpectrumCacheTile>>().ToInstance(c => c.Instantiate<SpectrumCacheTile>());
			Container.Bind<IFactory<SpectrumCacheTile>>().ToSingle<UIPackFactory<SpectrumCacheTile>>();
			Container.Bind<SpectrumTileFactory>().ToSingle();
			Container.Bind<SpectrumManualTileFactory>().ToSingle();

			if (Options.InjectTiles) {
				Container.Bind<ISpectrumLevelGenerator>().ToSingle<SpectrumLevelGenerator>();
			} else {
				Container.Bind<ISpectrumLevelGenerator>().ToSingle<SpectrumManualLevelGenerator>();
			}
		}

		private void InstallGame()
		{
			Container.Bind<SpectrumGameLogic>().ToSingle();
			Container.Bind<SpectrumUIController>().ToSingle();
			Container.Bind<SpectrumGameController>().ToSingle();
			Container.Bind<SpectrumSocialManager>().ToSingle();
			Container.Bind<SpectrumGoogleAdsController>().ToSingle();
			// Added to the installer's own GameObject, so it lives as long as that object does.
			Container.Bind<UnityEventManager>().ToInstance(gameObject.AddComponent<UnityEventManager>());

			// SpectrumGameController is registered for initialize, tick and dispose;
			// SpectrumSocialManager for initialize and dispose.
			Container.Bind<IInitializable>().ToSingle<SpectrumGameController>();
			Container.Bind<IInitializable>().ToSingle<SpectrumSocialManager>();
			Container.Bind<ITickable>().ToSingle<SpectrumGameController>();
			Container.Bind<IDisposable>().ToSingle<SpectrumGameController>();
			Container.Bind<IDisposable>().ToSingle<SpectrumSocialManager>();
		}

		private void InstallPlatform()
		{
			// On any other platform, such as the editor, none of these are bound, including
			// ISocialPlatformManager and SpectrumUIFiles.
			switch (Application.platform) {
			case RuntimePlatform.Android:
				Container.Bind<GooglePlayCloudSaveManager>().ToSingle();
				Container.Bind<ISocialPlatformManager>().ToSingle<GooglePlayManager>();
				Container.Bind<IDisposable>().ToSingle<GooglePlayManager>();
				Container.Bind<SpectrumUIFiles>().ToSingle<SpectrumUIFilesAndroid>();
				break;
			case RuntimePlatform.IPhonePlayer:
				Container.Bind<GameCentreiCloudConstants>().ToSingle();
				Container.Bind<TeltafeniCloudManager>().ToSingle();
				Container.Bind<IDisposable>().ToSingle<TeltafeniCloudManager>();
				Container.Bind<ISocialPlatformManager>().ToSingle<TeltafenGameCentreManager>();
				Container.Bind<IDisposable>().ToSingle<TeltafenGameCentreManager>();
				Container.Bind<SpectrumUIFiles>().ToSingle<SpectrumUIFilesiOS>();
				break;
			}
		}
	}
}
