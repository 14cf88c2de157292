/*
 * Serializable flags that SpectrumInstaller binds as an instance; EnableDebug and InjectTiles
 * decide which classes it binds.
 */
using System;
using UnityEngine;

namespace Teltafen.Spectrum
{
	[Serializable]
	public class InstallerOptions
	{
		public bool EnableDebug;
		public bool UseSQLiteDb;
		public bool InjectTiles;

		public InstallerOptions()
		{

		}
	}
}
