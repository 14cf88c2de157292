using UnityEngine;
using System;
using Zenject;

namespace Teltafen.Spectrum
{
	[Serializable]
	public class DebugFlags
	{
		public bool EnableLevelLocking;
		public bool EnablePackLocking;
		/// <summary>
		/// Gates the achievement reset in SpectrumUISettings; progress reset does not depend on it.
		/// </summary>
		public bool EnableAchievementReset;
		public bool EnableAds;

		public DebugFlags()
		{

		}
	}

	/// <summary>
	/// Panel roots, serialized for assignment in the inspector.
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

	[Serializable]
	public class SpectrumGameComponents
	{
		public GameObject AudioPrefab;

		public SpectrumGameComponents()
		{

		}
	}
}
