/*
 * Supplies the player database settings: a file in Unity's persistent data folder, a startup
 * switch that makes the database recompute every pack total, and three stars per level for each
 * pack's maximum rating.
 */
using System.IO;
using UnityEngine;

namespace Teltafen.Spectrum
{
    public class SpectrumPlayerDatabaseConstants : ISpectrumPlayerDatabaseConstants
    {
        #region Public Fields

        public const string PlayerDatabaseName = "spectrum-db-player.db";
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
