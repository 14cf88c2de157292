/*
 * Test double for ISpectrumPlayerDatabase that stores nothing. Every void member does nothing, and
 * every query returns null, zero, true, or a new empty object or list. Callers under test
 * therefore never see saved state, and no call changes what later calls return.
 */
namespace Teltafen.Spectrum.Test
{
    using System;
    using System.Collections.Generic;

    public class SpectrumPlayerDatabaseDummy : IDisposable, ISpectrumPlayerDatabase
    {
        public SpectrumPlayerDatabaseDummy()
        {

        }

        public void Initialise(MapIOData data)
        {
        }

        public void HandleSyncDatabase()
        {
        }

        public void Reset_ALL(MapIOData data)
        {
        }

        /// <summary>
        /// Returns null rather than an empty list. GetAllPackData,
        /// GetAllPlayerCompletedAchievements and both GetAchievementProgress overloads do the same,
        /// so callers must handle null.
        /// </summary>
        public List<MapPackName> GetAllMapPackIDName()
        {
            return null;
        }

        /// <summary>
        /// Gives 0 for any name, including null.
        /// </summary>
        public int GetMapPackIDFromName(string name)
        {
            return 0;
        }

        public void UpdateProfile(PlayerProfileData data)
        {
        }

        /// <summary>
        /// Returns a new default profile on every call, so data passed to UpdateProfile is never
        /// read back.
        /// </summary>
        public PlayerProfileData GetProfile()
        {
            return new PlayerProfileData();
        }

        public PlayerGameProgressData UpdateMapScore(MapScoreUpdateRequest request, ISpectrumMapDatabase mapdb)
        {
            return null;
        }

        public void UpdateTables(MapIOData data)
        {
        }

        public MapPackData GetPackData(string packName)
        {
            return new MapPackData();
        }

        public MapPackData GetPackDataByID(int packID)
        {
            return new MapPackData();
        }

        public List<MapPackData> GetAllPackData()
        {
            return null;
        }

        public int GetPlayerProgressData(string packName, int level)
        {
            return 0;
        }

        /// <summary>
        /// Returns an empty, non-null list, as do the other progress queries.
        /// </summary>
        public List<PlayerGameProgressData> GetAllPlayerPackProgress(string packName)
        {
            return new List<PlayerGameProgressData>();
        }

        public List<PlayerGameProgressData> GetAllPlayerPackProgress(int packID)
        {
            return new List<PlayerGameProgressData>();
        }

        public List<PlayerGameProgressData> GetAllPlayerProgress()
        {
            return new List<PlayerGameProgressData>();
        }

        /// <summary>
        /// Reports success for any bytes, null included, without reading them. ResolveDatabaseMerge
        /// behaves the same way.
        /// </summary>
        public bool ReplaceDatabase(byte[] data)
        {
            return true;
        }

        public bool ResolveDatabaseMerge(byte[] data)
        {
            return true;
        }

        public List<AchievementCompletion> GetAllPlayerCompletedAchievements()
        {
            return null;
        }

        public void SaveAchievements(List<AchievementCompletion> completed)
        {
        }

        public List<AchievementProgress> GetAchievementProgress()
        {
            return null;
        }

        public List<AchievementProgress> GetAchievementProgress(AchievementType type)
        {
            return null;
        }

        public void UpdateAchievementProgress(AchievementProgress progress)
        {
        }

        public void Dispose()
        {

        }
    }
}
