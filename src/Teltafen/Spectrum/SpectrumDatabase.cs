/*
 * Combines the map, player, achievement and leaderboard databases behind one object and keeps
 * caches of their data. It caches pack data by id (filled by GetAllPackData), per-pack level
 * progress (loaded on first request) and achievement progress. UpdateMapScore reads both pack
 * caches, so GetAllPackData and GetAllPlayerPackProgress for that pack must be called first.
 * Leaderboard and achievement checks total the player's progress and pass the results to the
 * social view model. Replace, merge and reset refill the caches.
 */
using UnityEngine;
using Teltafen.Spectrum;
using System.Collections.Generic;
using System;
namespace Teltafen.Spectrum
{
    public class SpectrumDatabase:IDisposable
    {
        private ISpectrumMapDatabase _mapDatabase;
        private ISpectrumPlayerDatabase _playerDatabase;
        private AchievementDatabase _achievementDatabase;
        private LeaderboardDatabase _leaderboardDatabase;

        /// <summary>
        /// Read with the indexer by GetPackDataByID and UpdateMapScore, which throw
        /// KeyNotFoundException for a pack id that has not been loaded.
        /// </summary>
        private Dictionary<int,MapPackData> packs=new Dictionary<int, MapPackData>();

        /// <summary>
        /// Filled per pack by GetAllPlayerPackProgress; UpdateMapScore keeps the cached lists in
        /// step with score changes.
        /// </summary>
        private Dictionary<int,List<PlayerGameProgressData>> progress=new Dictionary<int, List<PlayerGameProgressData>>();

        private SpectrumSocialViewModel _socialViewModel;

        /// <summary>
        /// Loaded from the player database at construction and after replace, merge or reset.
        /// IncrementBulbsPlaced adds to it and writes each change back.
        /// </summary>
        private List<AchievementProgress> achievementProgress = new List<AchievementProgress>();
        private List<AchievementData> achievementList = new List<AchievementData>();

        /// <summary>
        /// Spectrums database.
        /// </summary>
        public SpectrumDatabase(ISpectrumMapDatabase mapDatabase,
						        ISpectrumPlayerDatabase playerDatabase,
                                AchievementDatabase achievementDatabase,
                                LeaderboardDatabase leaderboardDatabase,
                                SpectrumSocialViewModel socialViewModel){
            _mapDatabase=mapDatabase;
            _playerDatabase=playerDatabase;
            _achievementDatabase=achievementDatabase;
            _leaderboardDatabase=leaderboardDatabase;
            _socialViewModel=socialViewModel;
            // The player database is given the map data before any achievement progress is read
            // from it.
            _playerDatabase.Initialise(_mapDatabase.GetMapIOData());
            achievementList=_achievementDatabase.GetAchievementData();
            achievementProgress = _playerDatabase.GetAchievementProgress();
        }

        //PROFILE===============
        public PlayerProfileData GetProfile(){
            return _playerDatabase.GetProfile();
        }
        public void UpdateProfile(PlayerProfileData data){
            _playerDatabase.UpdateProfile(data);
        }
        //MAPS ==========
        public SpectrumMap[] GetMaps(string pack){
            return _mapDatabase.GetMaps(pack);
        }

        //MAPS PROGRESS =====================
        public List<MapPackName> GetAllMapPackIDName(){
            return _playerDatabase.GetAllMapPackIDName();
        }
        public List<MapPackData> GetAllPackData(){
            // The cache is cleared first so that ids from an earlier call do not make Add throw.
            // Duplicate ids within one returned list still would.
            packs.Clear();
            List<MapPackData> player_packs=_playerDatabase.GetAllPackData();
            foreach(MapPackData p in player_packs){
                packs.Add(p.ID,p);
            }
            return player_packs;
        }
        public MapPackData GetPackDataByID(int pack){
            // Throws KeyNotFoundException unless GetAllPackData has loaded this id.
            return packs[pack];
        }
        public List<PlayerGameProgressData> GetAllPlayerPackProgress(int pack){
            // Once a pack is loaded, the cached list is returned on later calls. Changes reach it
            // only through UpdateMapScore, or by a reload after progress is cleared.
            if(!progress.ContainsKey(pack)){
                progress.Add(pack,_playerDatabase.GetAllPlayerPackProgress(pack));
            }
            return progress[pack];
        }

        public PlayerGameProgressData UpdateMapScore(MapScoreUpdateRequest request)
        {
            // The player database computes the stored score. The rest of the method brings the
            // caches in line: a new level is appended and its score added to the pack total. For a
            // known level, the total moves by the difference; for example, a stored score of 1 and
            // a new score of 3 add 2 and set the score to 3.
            PlayerGameProgressData newScores = _playerDatabase.UpdateMapScore(request, _mapDatabase);

            int packID = request.Pack.Id;
            int level = request.Level.Map.Id;
            // Throws KeyNotFoundException if this pack's progress was never loaded.
            PlayerGameProgressData lvl = progress[packID].Find(obj => obj.Level == level);
            if (lvl == null)
            {
                progress[packID].Add(newScores);
                packs[packID].TotalProgress += newScores.Score;
            }
            else
            {
                // The difference can be negative, since the cache takes whatever score the player
                // database returned.
                if (lvl.Score != newScores.Score)
                {
                    packs[packID].TotalProgress += (newScores.Score - lvl.Score);
                    lvl.Score = newScores.Score;
                }
            }
            return newScores;
        }



        public void ReplaceDatabase(byte[] data){
            // Caches are refreshed only when the player database reports success; progress is
            // dropped so it reloads on the next request, and achievement progress is read again.
            if(_playerDatabase.ReplaceDatabase(data)){
                GetAllPackData();
                progress.Clear();
                achievementProgress = _playerDatabase.GetAchievementProgress();
            }
        }
        public void ResolveDatabaseMerge(byte[] data){
            // Same refresh as ReplaceDatabase, done only when the merge reports success.
            if(_playerDatabase.ResolveDatabaseMerge(data)){
                GetAllPackData();
                progress.Clear();
                achievementProgress = _playerDatabase.GetAchievementProgress();
            }
        }
        public void Reset_ALL(){
            // No success flag comes back, so the caches are always refilled after a reset.
            _playerDatabase.Reset_ALL(_mapDatabase.GetMapIOData());
            GetAllPackData();
            progress.Clear();
            achievementProgress = _playerDatabase.GetAchievementProgress();
        }

        #region LEADERBOARDS

        public void CheckForAllLeaderboards()
        {
            // The stars and levels entries go out together in one report.
            List<LeaderboardData> data = new List<LeaderboardData>();

            data.AddRange(CheckForLeaderboardStars());
            data.AddRange(CheckForLeaderboardLevels());

            _socialViewModel.RequestReportLeaderboard(data);
        }
        public void CheckForLeaderboard(LeaderboardType type)
        {
            List<LeaderboardData> data = null;
            // A type other than Stars or Levels leaves data null, and null is passed on to the
            // view model.
            switch (type)
            {
                case LeaderboardType.Stars:
                    data = CheckForLeaderboardStars();
                    break;
                case LeaderboardType.Levels:
                    data = CheckForLeaderboardLevels();
                    break;
            }

            _socialViewModel.RequestReportLeaderboard(data);
        }

        private List<LeaderboardData> CheckForLeaderboardStars()
        {
            // Find returns null when no Stars leaderboard is configured, and reading ID then
            // throws NullReferenceException.
            string id = _leaderboardDatabase.GetLeaderboardData().Find(l => l.Type == LeaderboardType.Stars).ID;

            // Count up the total 
            List<PlayerGameProgressData> levels = _playerDatabase.GetAllPlayerProgress();
            // Stars are summed over every progress record; scores of 3, 2 and 1 give 6.
            int starsCount = 0;
            foreach (PlayerGameProgressData lvl in levels)
            {
                starsCount += lvl.Score;
            }

            List<LeaderboardData> submissionData = new List<LeaderboardData>();
            submissionData.Add(new LeaderboardData(id, starsCount));

            return submissionData;
        }
        private List<LeaderboardData> CheckForLeaderboardLevels()
        {
            string id = _leaderboardDatabase.GetLeaderboardData().Find(l => l.Type == LeaderboardType.Levels).ID;

            // Counts the levels that have a progress record, whatever their score.
            int num = _playerDatabase.GetAllPlayerProgress().Count;

            List<LeaderboardData> submissionData = new List<LeaderboardData>();
            submissionData.Add(new LeaderboardData(id, num));

            return submissionData;
        }
        #endregion



        #region ACHIEVEMENTS

        /* LEVELS COMPLETED - CHECK FROM DATABASE */

        public void CheckForAchievements(AchievementType type)
        {
            List<AchievementData> data = null;
            // An unhandled type leaves data null, and null is passed to RequestReportAchievements.
            switch (type)
            {
                case AchievementType.LevelsCompleted:
                    data = CheckLevelCompletionAchievement();
                    break;
                case AchievementType.BulbsPlaced:
                    data = CheckBuilbsPlacedAchievement();
                    break;
                case AchievementType.StarsRecieved:
                    data = CheckStarsAchievement();
                    break;
            }
            _socialViewModel.RequestReportAchievements(data);
        }

        public void CheckForAllAchievements()
        {
            // FindAll inside ProcessAchievement returns a new list, so extending it leaves
            // achievementList unchanged.
            List<AchievementData> data = CheckLevelCompletionAchievement();
            data.AddRange(CheckBuilbsPlacedAchievement());
            data.AddRange(CheckStarsAchievement());
            _socialViewModel.RequestReportAchievements(data);
        }

        /// <summary>
        /// Checks the level completion through PlayerDatabase (which has the play profile details).
        /// </summary>
        /// <returns>The level completion achievement.</returns>
        private List<AchievementData> CheckLevelCompletionAchievement()
        {
            int levelsProgress = _playerDatabase.GetAllPlayerProgress().Count;

            return ProcessAchievement(AchievementType.LevelsCompleted, levelsProgress);
        }

        /// <summary>
        /// Processes any progressive achievement matching the parameters,and saves the progress in the _playerDatabase
        /// </summary>
        /// <returns>The any progressive achievements</returns>
        /// <param name="achType">Ach type.</param>
        /// <param name="progress">Progress.</param>
        private List<AchievementData> ProcessAchievement(AchievementType achType, float progress)
        {
            // Every achievement of the type whose threshold has been reached is returned,
            // including ones reached before, so each check saves and reports them again. Example:
            // thresholds of 10, 50 and 100 with progress 60 give the first two.
            List<AchievementData> data = achievementList.FindAll(a => a.Type == achType && a.Amount <= progress);
            List<AchievementCompletion> compList = new List<AchievementCompletion>();
            foreach (var a in data)
            {
                compList.Add(new AchievementCompletion(a.AchievementID, (int)a.Type, a.Amount));
            } 
            // Called even when no achievement qualifies, with an empty list.
            _playerDatabase.SaveAchievements(compList);
            return data;
        }




        /* BULBS PLACED */
        public void IncrementBulbsPlaced()
        {
            AchievementProgress prog = achievementProgress.Find(obj => obj.AchievementType == (int)AchievementType.BulbsPlaced);
            // The first bulb creates a record at 0, which the increment below raises to 1.
            if (prog == null){
                prog=new AchievementProgress((int)AchievementType.BulbsPlaced,0);
                achievementProgress.Add(prog);
            }
            prog.Progress++;
            // Each increment is written back, and bulb achievements are checked at once.
            _playerDatabase.UpdateAchievementProgress(prog);
            _socialViewModel.RequestReportAchievements(CheckBuilbsPlacedAchievement());
        }
        /// <summary>
        /// Check for achievements concerning how many bulbs the player has placed.
        /// </summary>
        private List<AchievementData> CheckBuilbsPlacedAchievement()
        {
            AchievementProgress prog = achievementProgress.Find(obj => obj.AchievementType == (int)AchievementType.BulbsPlaced);
            if (prog != null)
                return ProcessAchievement(AchievementType.BulbsPlaced, prog.Progress);

            // An empty list rather than null, so that CheckForAllAchievements can pass it to
            // AddRange.
            return new List<AchievementData>();
        }


        /* STARS RECIEVED */
        private List<AchievementData> CheckStarsAchievement()
        {
            // Count up the total 
            List<PlayerGameProgressData> levels = _playerDatabase.GetAllPlayerProgress();
            // The same star total as the leaderboard, computed from a fresh read of all progress.
            int starsCount = 0;
            foreach (PlayerGameProgressData lvl in levels)
            {
                starsCount += lvl.Score;
            }

            return ProcessAchievement(AchievementType.StarsRecieved, starsCount);
        }

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Only the references are dropped; the caches stay. Any later call that uses these fields
        /// throws NullReferenceException.
        /// </summary>
        public void Dispose ()
        {
            _mapDatabase = null;
            _playerDatabase = null;
            _achievementDatabase = null;
            _leaderboardDatabase = null;
            _socialViewModel = null;
        }

        #endregion
    }
}
