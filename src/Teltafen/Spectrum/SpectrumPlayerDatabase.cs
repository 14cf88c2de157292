/*
 * Stores player progress, achievements and one profile in SQLite, and keeps per-pack and profile
 * totals in step with the progress rows. Score writes and merges only flag packs in _dirtyPacks
 * and set _isProfileDirty. The totals are recomputed later: by CleanPack when a dirty pack is read
 * or HandleSyncDatabase runs, and by GetProfile. Initialise must run first; it opens the
 * connection, creates tables and pack rows and, on an empty database, the starting profile and
 * unlocks. Every method takes one static, re-entrant lock, so locked methods can call each other.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SQLite.Net;
using SQLite.Net.Interop;
using Zenject;
using System;

namespace Teltafen.Spectrum
{
    /// <summary>
    /// Keeps the player's progress in SQLite and caches derived totals: the pack IDs in
    /// _dirtyPacks and the _isProfileDirty flag mark rows whose stored totals lag behind the
    /// progress table.
    /// </summary>
    public class SpectrumPlayerDatabase : IDisposable, ISpectrumPlayerDatabase
    {
        #region Private Instance Fields

        /// <summary>
        /// Pack IDs whose stored MapPackData totals must be recomputed from progress rows; the same
        /// ID can appear more than once, and the list must be non-null before any pack is read.
        /// </summary>
        private List<int> _dirtyPacks;
        /// <summary>
        /// True when the stored profile's score, highest pack and highest level may not match the
        /// progress table; GetProfile rebuilds them and clears it.
        /// </summary>
        private bool _isProfileDirty;
        private SQLiteConnection _sqliteConnection;
        private IFactory<SQLiteConnection> _sqliteFactory;
        private ISpectrumPlayerDatabaseConstants _constants;
        /// <summary>
        /// Decides which packs are unlocked; consulted on a first run and when a pack's last map
        /// gets its first score.
        /// </summary>
        private SpectrumPackLockManager _packLockManger;

        #endregion

        #region Constructor

        public SpectrumPlayerDatabase(ISpectrumPlayerDatabaseConstants constants, IFactory<SQLiteConnection> sqliteFactory, SpectrumPackLockManager packLockManger)
        {
            lock (locker)
            {
                _constants = constants;
                _sqliteFactory = sqliteFactory;
                _packLockManger = packLockManger;
            }
        }

        #endregion

        #region Public Instance Methods

        /// <summary>
        /// Static, so all instances and threads share one lock; nested calls from a locked method
        /// re-enter it without blocking.
        /// </summary>
        private static object locker = new object();

        public void Initialise(MapIOData data)
        {
            lock (locker)
            {
                // _dirtyPacks is created before InternalInitialise because UpdateTables reads it
                // through GetPackDataByID. The profile is flagged so the first GetProfile rebuilds
                // its totals from the progress rows.
                _dirtyPacks = new List<int>();
                _isProfileDirty = true;
                InternalInitialise(data);
            
                if (_constants.ShouldSyncTablesOnStartup())
                {
                    // Marks every pack for recompute, so totals stored by an earlier session start
                    // consistent with the progress rows.
                    ForceSync();
                }
            }
        }

        private void InternalInitialise(MapIOData data)
        {
            _sqliteConnection = _sqliteFactory.Create();

            // SQLite.Net CreateTable keeps existing tables and their rows, so running this on an
            // existing database keeps the player's data.
            _sqliteConnection.CreateTable<PlayerProfileData>(CreateFlags.None);
            _sqliteConnection.CreateTable<MapPackName>(CreateFlags.None);
            _sqliteConnection.CreateTable<MapPackData>(CreateFlags.None);
            _sqliteConnection.CreateTable<PlayerGameProgressData>(CreateFlags.None);
            _sqliteConnection.CreateTable<AchievementCompletion>(CreateFlags.None);
            _sqliteConnection.CreateTable<AchievementProgress>(CreateFlags.None);

            // Pack rows are written before the first-run check, so GetAllPackData below already
            // lists every pack.
            UpdateTables(data);

            // A missing profile row means a fresh or emptied database: a zeroed profile is
            // inserted and the lock manager's initial unlock states are saved.
            if (_sqliteConnection.Table<PlayerProfileData>().FirstOrDefault() == null)
            {
                // TimeSpan.Zero.ToString() gives "00:00:00", a form the merge can read back with
                // TimeSpan.TryParse.
                _sqliteConnection.InsertOrReplace(new PlayerProfileData(0, TimeSpan.Zero.ToString(), 0, 0, 0));

                List<MapPackData> packData = _packLockManger.CheckInitialUnlock(GetAllPackData());
                foreach (MapPackData val in packData)
                {
                    _sqliteConnection.InsertOrReplace(val);
                }
            }
        }

        public void HandleSyncDatabase()
        {
            lock (locker)
            {
                // CleanPack recomputes each pack's score total; the list is cleared after the
                // loop, since changing a List while enumerating it throws.
                foreach (int packID in _dirtyPacks)
                {
                    CleanPack(packID);
                }

                _dirtyPacks.Clear();
            }
        }

        private void ForceSync()
        {
            // Replaces the list with every known pack ID, so the HandleSyncDatabase call
            // recomputes all of them.
            _dirtyPacks = _sqliteConnection.Table<MapPackName>().ToList().Select(i => i.ID).ToList();
            HandleSyncDatabase();
        }

        public void UpdateTables(MapIOData data)
        {
            lock (locker)
            {
                // Pack IDs are positions in data.PackList, so the name row at index i is
                // overwritten on each call.
                for (int i = 0; i < data.PackList.Count; i++)
                {
                    //Tables are created in InternalInitialise
                    _sqliteConnection.InsertOrReplace(new MapPackName(i, data.PackList[i]));

                    // Reading through GetPackDataByID first recomputes a dirty pack, so the
                    // carried-over total is current; a pack with no row yet gets 0 progress and
                    // starts locked.
                    MapPackData currentPack = GetPackDataByID(i);
                    // The maximum is the count of the pack's PackDictionary entries times the
                    // stars per level: 10 entries and 3 stars give 30.
                    MapPackData val = new MapPackData(id: i,
                        maxTotalRatings: data.PackDictionary[data.PackList[i]].Count * _constants.GetMaxStarsPerLevel(),
                        totalProgressAmount: currentPack != null ? currentPack.TotalProgress : 0,
                        isLocked: currentPack != null ? currentPack.IsLocked : true);

                    _sqliteConnection.InsertOrReplace(val);
                }
            }
        }

        public void UpdateProfile(PlayerProfileData data)
        {
            lock (locker)
            {
                // SQLite.Net Update rewrites the row with the same primary key and inserts nothing
                // when no row matches.
                _sqliteConnection.Update(data, typeof(PlayerProfileData));
            }
        }

        public PlayerProfileData GetProfile()
        {
            lock (locker)
            {
                PlayerProfileData data = null;
                PlayerProfileData currentProfile = _sqliteConnection.Table<PlayerProfileData>().FirstOrDefault();
                // When clean, the stored row is returned as is; otherwise score, highest pack and
                // highest level are rebuilt from the progress rows and written back.
                if (_isProfileDirty)
                {
                    int profileID = currentProfile.ID;
                    string profileTime = currentProfile.TotalTimePlayed;

                    int score = 0;
                    foreach (PlayerGameProgressData prog in _sqliteConnection.Table<PlayerGameProgressData>())
                    {
                        score += prog.Score;
                    }

                    // Both stay -1 when no progress row exists.
                    int highestLevel = -1;
                    int highestPack = -1;

                    // The highest pack is the largest PackID with any progress, then the highest
                    // level is the largest Level within that pack only: rows (pack 0, level 5),
                    // (1, 2), (1, 3) give pack 1, level 3.
                    if (_sqliteConnection.Table<PlayerGameProgressData>().Count() != 0)
                    {
                        var packsDone = _sqliteConnection.Table<PlayerGameProgressData>().ToList();

                        foreach (var prog in packsDone)
                        {
                            if (prog.PackID > highestPack)
                                highestPack = prog.PackID;
                        }

                        packsDone = _sqliteConnection.Table<PlayerGameProgressData>().Where(pack => pack.PackID == highestPack).ToList();

                        foreach (var prog in packsDone)
                        {
                            if (prog.Level > highestLevel)
                                highestLevel = prog.Level;
                        }
                    }

                    data = new PlayerProfileData(profileID, profileTime, highestPack, highestLevel, score);

                    // Stored so later calls return the row without recomputing until a new score
                    // flags the profile again.
                    _sqliteConnection.Update(data);

                    _isProfileDirty = false;
                }
                else
                {
                    data = currentProfile;
                }

                return data;
            }
        }

        public List<MapPackName> GetAllMapPackIDName()
        {
            lock (locker)
            {
                return _sqliteConnection.Table<MapPackName>().ToList();
            }
        }


        public MapPackData GetPackData(string packName)
        {
            lock (locker)
            {
                int packID = GetMapPackIDFromName(packName);
                return GetPackDataByID(packID);
            }
        }

        public MapPackData GetPackDataByID(int packID)
        {
            lock (locker)
            {
                MapPackData data = null;

                // A dirty pack is recomputed and saved by CleanPack; List.Remove drops only the
                // first occurrence, so a duplicated ID causes one more recompute on a later read.
                if (_dirtyPacks.Contains(packID))
                {
                    data = CleanPack(packID);
                    _dirtyPacks.Remove(packID);
                }
                else
                {
                    data = _sqliteConnection.Table<MapPackData>().FirstOrDefault(pack => pack.ID == packID);
                }

                return data;
            }
        }



        public MapPackData CleanPack(int packID)
        {
            lock (locker)
            {
                MapPackData data = null;

                // The query runs when enumerated below; the pack's total is the sum of Score over
                // its progress rows.
                var results = _sqliteConnection.Table<PlayerGameProgressData>().Where(progress => progress.PackID == packID);

                int totalScore = 0;
                foreach (PlayerGameProgressData prog in results)
                {
                    totalScore += prog.Score;
                }

                MapPackData initialData = _sqliteConnection.Table<MapPackData>().FirstOrDefault(pack => pack.ID == packID);
                // Only the score total is recomputed; the second value and the lock state are
                // copied from the stored row, which must already exist for packID.
                data = new MapPackData(packID, initialData.TotalStars, totalScore, initialData.IsLocked);

                _sqliteConnection.InsertOrReplace(data);

                return data;
            }
        }

        public List<MapPackData> GetAllPackData()
        {
            lock (locker)
            {
                // Dirty packs are recomputed first so the returned rows include recent scores.
                HandleSyncDatabase();
                return _sqliteConnection.Table<MapPackData>().ToList();
            }
        }

        public int GetPlayerProgressData(string pack, int level)
        {
            lock (locker)
            {
                int packid = GetMapPackIDFromName(pack);
                // The level must have a progress row; otherwise prog is null and reading Score
                // throws.
                var prog = _sqliteConnection.Table<PlayerGameProgressData>().FirstOrDefault(x => x.PackID == packid && x.Level == level);

                return prog.Score;
            }
        }

        public PlayerGameProgressData UpdateMapScore(MapScoreUpdateRequest request, ISpectrumMapDatabase mapDB)
        {
            lock (locker)
            {
                int packID = request.Pack.Id;
                string packName = request.Pack.Name;
                int levelID = request.Level.Map.Id;

                // A score is written only when it is the first for this pack and level or higher
                // than the stored one; a lower or equal score returns the stored row unchanged.
                PlayerGameProgressData data = _sqliteConnection.Table<PlayerGameProgressData>().FirstOrDefault(x => x.PackID == packID && x.Level == levelID);
                if (data == null)
                {
                    TeltafenLog.Log("New score! Pack: " + packName + ", Level/Map: " + levelID + ", Score: " + request.Score);
                    data = new PlayerGameProgressData(packID, levelID, request.Score);

                    _sqliteConnection.Insert(data);
                    // The stored pack and profile totals now lag behind, so both are flagged for
                    // recompute.
                    _dirtyPacks.Add(packID);
                    _isProfileDirty = true;

                    // Lock checks run only on the first score of the pack's last map: with 12
                    // maps, levelID 11 or more qualifies. GetAllPackData syncs dirty packs first,
                    // this one included, so the lock manager sees the new total.
                    if (levelID >= mapDB.GetMaps(packName).Length - 1)
                    {
                        List<MapPackData> completedPack = _packLockManger.CheckLocks(packID, GetAllPackData());
                        foreach (MapPackData packData in completedPack)
                        {
                            _sqliteConnection.Update(packData);
                        }
                    }
                }
                else if (data.Score < request.Score)
                {
                    TeltafenLog.Log("Higher score!! Pack: " + packName + ", Level/Map: " + levelID + ", Score: " + request.Score);
                    data = new PlayerGameProgressData(packID, levelID, request.Score);
                    _sqliteConnection.InsertOrReplace(data);
                    // A higher score only flags totals; it does not run the lock check.
                    _dirtyPacks.Add(packID);
                    _isProfileDirty = true;
                }

                return data;
            }
        }

        public List<PlayerGameProgressData> GetAllPlayerPackProgress(string packName)
        {
            lock (locker)
            {
                int packid = GetMapPackIDFromName(packName);
                // Resolves the name first, so the pack name must exist in MapPackName.
                return _sqliteConnection.Table<PlayerGameProgressData>().Where(progress => progress.PackID == packid).ToList();
            }
        }

        public List<PlayerGameProgressData> GetAllPlayerPackProgress(int packID)
        {
            lock (locker)
            {
                return _sqliteConnection.Table<PlayerGameProgressData>().Where(progress => progress.PackID == packID).ToList();
            }
        }

        public List<PlayerGameProgressData> GetAllPlayerProgress()
        {
            lock (locker)
            {
                return _sqliteConnection.Table<PlayerGameProgressData>().ToList();
            }
        }

        public List<AchievementCompletion> GetAllPlayerCompletedAchievements()
        {
            lock (locker)
            {
                return _sqliteConnection.Table<AchievementCompletion>().ToList();
            }
        }

        public void SaveAchievements(List<AchievementCompletion> completed)
        {
            lock (locker)
            {
                foreach (AchievementCompletion c in completed)
                {
                    _sqliteConnection.InsertOrReplace(c);
                }
            }
        }

        public List<AchievementProgress> GetAchievementProgress()
        {
            lock (locker)
            {
                return _sqliteConnection.Table<AchievementProgress>().ToList();
            }
        }

        public List<AchievementProgress> GetAchievementProgress(AchievementType type)
        {
            lock (locker)
            {
                // AchievementType is stored as an int, so the enum is cast for the comparison.
                return _sqliteConnection.Table<AchievementProgress>().Where(a => a.AchievementType == (int) type).ToList();
            }
        }

        public void UpdateAchievementProgress(AchievementProgress progress)
        {
            lock (locker)
            {
                _sqliteConnection.InsertOrReplace(progress, typeof(AchievementProgress));
            }
        }

        public int GetMapPackIDFromName(string name)
        {
            lock (locker)
            {
                // FirstOrDefault yields null for an unknown name and reading ID then throws, so
                // callers must pass a known pack name.
                return _sqliteConnection.Table<MapPackName>().FirstOrDefault(x => x.Name == name).ID;
            }
        }

        public bool ReplaceDatabase(byte[] data)
        {
            lock (locker)
            {
                try
                {
                    // The file can be deleted and rewritten only after the connection is closed;
                    // each step returns false on an exception, leaving the earlier steps in
                    // effect.
                    _sqliteConnection.Close();
                } catch (Exception e)
                {
                    TeltafenLog.LogError("Error in closing DB connection:" + e);
                    return false;
                }

                string path = _constants.GetPlayerDBPath();

                try
                {
                    File.Delete(path);
                } catch(Exception ex)
                {
                    TeltafenLog.LogError("Error in deleting DB during replace:" + ex);
                    return false;
                }
                

                try
                {
                    File.WriteAllBytes(path, data);
                } catch (Exception exc)
                {
                    TeltafenLog.LogError("Error in writing DB to location:" + exc);
                    return false;
                }
                

                // A new connection from the factory opens the written file, and ForceSync
                // recomputes every pack's totals from the imported progress rows.
                _sqliteConnection = _sqliteFactory.Create();

                ForceSync();
                return true;
            }
        }

        public bool ResolveDatabaseMerge(byte[] data)
        {
            lock (locker)
            {
                // The incoming bytes go to a temporary file opened as a second connection, and its
                // rows are merged into the local database.
                string workingDBPath = Path.Combine(UnityEngine.Application.persistentDataPath, "working.db");

                try
                {
                    File.WriteAllBytes(workingDBPath, data);
                }
                catch (Exception exc)
                {
                    TeltafenLog.LogError("Error in writing working DB to location:" + exc);
                    return false;
                }

                SQLiteConnection con = new SQLiteConnection(_sqliteConnection.Platform, workingDBPath, true);

                bool newRecord = false;

                List<PlayerGameProgressData> avaliableData = con.Table<PlayerGameProgressData>().ToList();
                List<PlayerGameProgressData> localData = GetAllPlayerProgress();
                foreach (var record in avaliableData)
                {
                    // MatchRecord pairs an incoming row with a local one; the incoming row is
                    // written when none matches or its score is higher, and the profile is
                    // flagged.
                    var localRecord = localData.Find(r => r.MatchRecord(record));

                    //Table in localdev does not overwrite existing records, so if we need a new table with higher entries we 
                    //have to replace manually.
                    if (localRecord == null || (localRecord != null && record.Score > localRecord.Score))
                    {
                        _sqliteConnection.InsertOrReplace(record, typeof(PlayerGameProgressData));
                        newRecord = true;
                        _isProfileDirty = true;
                    }
                }

                // A completion is added only when its AchievementID is not already local; existing
                // completions are left as they are.
                List<AchievementCompletion> avaliableCompletedAchievements = con.Table<AchievementCompletion>().ToList();
                List<AchievementCompletion> localCompletedAchievements = GetAllPlayerCompletedAchievements();
                foreach (var record in avaliableCompletedAchievements)
                {
                    var localRecord = localCompletedAchievements.Find(r => r.AchievementID.Equals(record.AchievementID));
                    if (localRecord == null)
                    {
                        _sqliteConnection.Insert(record, typeof(AchievementCompletion));
                        newRecord = true;
                    }
                }

                List<AchievementProgress> avaliableProgress = con.Table<AchievementProgress>().ToList();
                List<AchievementProgress> localProgress = GetAchievementProgress();
                foreach (var record in avaliableProgress)
                {
                    // Rows are paired by AchievementType, and the incoming row is written when
                    // none is paired or its Progress is larger.
                    var localRecord = localProgress.Find(r => r.AchievementType == record.AchievementType);
                    if (localRecord == null || (localRecord != null && record.Progress > localRecord.Progress))
                    {
                        _sqliteConnection.InsertOrReplace(record, typeof(AchievementProgress));
                        newRecord = true;
                    }
                        
                }

                List<PlayerProfileData> avaliableProfile = con.Table<PlayerProfileData>().ToList();
                // GetProfile may first rebuild the local profile from the progress just merged.
                PlayerProfileData localProfile = GetProfile();
                if (avaliableProfile != null && avaliableProfile.Count > 0)
                {
                    TimeSpan oldTime;
                    //since tryparse fails with null, no need to check. 
                    TimeSpan.TryParse(avaliableProfile[0].TotalTimePlayed, out oldTime);
                    // A failed parse leaves TimeSpan.Zero, so an unreadable incoming time is never
                    // copied and an unreadable local time is replaced by any positive incoming
                    // one.
                    TimeSpan localTime;
                    TimeSpan.TryParse(localProfile.TotalTimePlayed, out localTime);

                    //if old timespan is greater than local timespan,
                    if (oldTime.CompareTo(localTime) == 1)
                    {
                        // Only the larger play time is kept; a time change alone leaves newRecord
                        // false, so it neither triggers a sync nor makes the method return true.
                        localProfile.TotalTimePlayed = oldTime.ToString();
                        _sqliteConnection.InsertOrReplace(localProfile, typeof(PlayerProfileData));
                    }
                }

                // The working connection is closed before its file is deleted; a delete failure
                // returns false even though merged rows are already written.
                con.Close();

                try
                {
                    File.Delete(workingDBPath);
                }
                catch (Exception ex)
                {
                    TeltafenLog.LogError("Error in deleting working DB:" + ex);
                    return false;
                }

                // Totals are recomputed only when progress or achievement rows were merged.
                if (newRecord)
                {
                    ForceSync();
                }

                return newRecord;
            }
        }


        public void Reset_ALL(MapIOData data)
        {
            lock (locker)
            {
                //We cant drop tables since its live debug and its not initialised
                _sqliteConnection.DeleteAll<PlayerProfileData>();
                _sqliteConnection.DeleteAll<MapPackName>();
                _sqliteConnection.DeleteAll<MapPackData>();
                _sqliteConnection.DeleteAll<PlayerGameProgressData>();
                _sqliteConnection.DeleteAll<AchievementCompletion>();
                _sqliteConnection.DeleteAll<AchievementProgress>();

                // With every row deleted, no pack is left to recompute.
                _dirtyPacks.Clear();

                // InternalInitialise opens a new connection, so this one is closed first.
                _sqliteConnection.Close();
                // Reopens through the factory and, since the profile table is empty, rebuilds pack
                // rows, a zeroed profile and the initial unlocks.
                InternalInitialise(data);
            }
        }

        public void Dispose()
        {
            lock (locker)
            {
                // Leaves the list and connection null; only a new Initialise makes the instance
                // usable again.
                _dirtyPacks.Clear();
                _dirtyPacks = null;
                _sqliteConnection.Close();
                _sqliteConnection.Dispose();
                _sqliteConnection = null;
            }
        }

        #endregion

    }
}
