/*
 * Supplies the same settings as the regular constants, with startup sync on and three stars per
 * level, but names a different database file in Unity's persistent data folder, so data written
 * through it is kept apart.
 */
using UnityEngine;
using System.IO;

namespace Teltafen.Spectrum.Test
{
    public class SpectrumPlayerDatabaseConstantsDummy : ISpectrumPlayerDatabaseConstants
    {
        #region Public Fields

        public const string PlayerDatabaseName = "spectrum-db-player-dummy.db";
        public const bool SyncOnStartup = true;
        public const int MaxStarsPerLevel = 3;

        #endregion

        public string GetPlayerDBPath()
        {
            return Path.Combine(Application.persistentDataPath, PlayerDatabaseName);
        }

        public bool ShouldSyncTablesOnStartup()
        {
            return SyncOnStartup;
        }

        public int GetMaxStarsPerLevel()
        {
            return MaxStarsPerLevel;
        }

    }
}
