using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Teltafen.Spectrum
{
	/// <summary>
	/// Shows a pack's levels nine per page. Every level object lives under a hidden Cache object,
	/// and only the current page is moved into the grid.
	/// </summary>
	public class SpectrumUILevels : EZData.Context, ITickable
	{
		// levels per page
		private const int LevelsPerPage = 9;

		// update page and level interval
		private const float UpdateInterval = 0.5f;

		private IUIHelper _helper;
		private SpectrumUILevelsHook _hook;
		private GameObject _cache;
		private IFactoryUntyped<SpectrumLevel> _levelFactory;
		private SpectrumDatabase _database;
		private DebugFlags _debugFlags;

		// store list of all levels
		private List<SpectrumLevel> levels = new List<SpectrumLevel>();
		/// <summary>
		/// Only the levels of the page on screen. They are a subset of levels.
		/// </summary>
		private List<SpectrumLevel> current = new List<SpectrumLevel>();

		// last page
		private int lastPage;

		// current page
		private int currentPage;

		// current level
		private int currentIdx;

		/// <summary>
		/// Times of the last page step and last level step. Each step type is throttled to
		/// UpdateInterval.
		/// </summary>
		private float lastUpdatedPage;
		private float lastUpdatedLevel;

		public SpectrumUILevels( IUIHelper helper, SpectrumUILevelsHook hook, IFactoryUntyped<SpectrumLevel> levelFactory, SpectrumDatabase database, DebugFlags debugFlags )
		{
			_helper = helper;
			_helper.AttachPanel( hook.gameObject );

			// create cache
			_cache = new GameObject( "Cache" );
			_helper.AttachChild( hook.gameObject, _cache );

			_hook = hook.gameObject.GetComponent<SpectrumUILevelsHook>();

			_levelFactory = levelFactory;
			_database = database;
			_debugFlags = debugFlags;
		}

		#region event Action<SpectrumLevel> OnSelectLevel

		public event Action<SpectrumLevel> OnSelectLevel = delegate { };

		#endregion

		public void Tick()
		{
		}

		// start levels with CompleteNext
		public Action<SpectrumLevel> OnCompleteNext;
		/// <summary>
		/// Continues from the last unlocked level when one exists after it. With none unlocked,
		/// last stays 0.
		/// </summary>
		void CompleteNext()
		{
			TeltafenLog.Log( "SpectrumUILevels:CompleteNext" );

			// find the last unlocked level
			var last = 0;
			// Searches from the end, so the highest unlocked index wins.
			for ( var i = levels.Count - 1; i >= 0; i-- ) {
				if ( levels[i].Unlocked ) {
					last = i;
					break;
				}
			}

			TeltafenLog.Log( "SpectrumUILevels:CompleteNext:Last:" + last );

			// check beyond the last (complete next)
			if ( last < levels.Count - 1 && OnCompleteNext != null ) {
				// start next from last unlocked
				currentIdx = last;
				OnCompleteNext( levels[last] );
			}
		}

		public void SetupLevels( SpectrumPack pack )
		{
			// clear any exisiting levels
			ClearLevels();

			_hook.LabelPack.text = pack.Name;

			// get maps from pack
			var maps = _database.GetMaps( pack.Name );

			// progress
			var all = _database.GetAllPlayerPackProgress(pack.Id);

			// create levels
			for ( var i = 0; i < maps.Length; i++ ) {

				// create level
				var level = _levelFactory.Create( i, maps[i] );

				// attach to view
				_helper.AttachChild( _cache, level.Hook.gameObject );

				// reset active state
				level.Hook.gameObject.SetActive( false );

				// update rating
				var progress = all.Find(a => a.Level == level.Map.Id);
				if ( progress != null ) {
					level.Rating = progress.Score;
				}

				if ( _debugFlags.EnableLevelLocking ) {
					// toggle locking
					var unlock = i <= all.Count;
					// With locking, levels up to the number of progress records are open. For
					// example, 3 records unlock indices 0 to 3.
					level.ToggleLock( unlock );
				} else {
					// unlock all levels
					level.ToggleLock( true );
				}

				// hook up select event
				level.OnSelectLevel += OnSelectLevelHandler;

				// add to list
				levels.Add( level );
			}

			// setup paging
			var count = levels.Count / LevelsPerPage;
			// For example, 18 levels gives lastPage 1 and 19 levels gives 2. With 0 levels
			// lastPage is -1.
			var remain = levels.Count % LevelsPerPage;
			if ( remain == 0 ) {
				count--;
			}
			lastPage = count;
			currentPage = 0;
			UpdateLevels( currentPage );
		}

		// load previous levels page
		public void PreviousLevels()
		{
			GoToLevels( false );
		}

		// load next levels page
		public void NextLevels()
		{
			GoToLevels( true );
		}

		/// <summary>
		/// Clamped at both ends. A step past the edge still uses up the throttle but changes
		/// nothing.
		/// </summary>
		void GoToLevels( bool forward )
		{
			// level update interval
			if ( Time.time < lastUpdatedPage + UpdateInterval ) {
				return;
			}
			lastUpdatedPage = Time.time;

			var next = currentPage;
			next += !forward ? -1 : +1;
			next = Mathf.Clamp( next, 0, lastPage );

			// do nothing when it is the same page
			if ( next == currentPage ) {
				return;
			}

			UpdateLevels( next );
			AnimateLevels();
		}

		/// <summary>
		/// Shares the page throttle with PreviousLevels and NextLevels.
		/// </summary>
		public void GoToLastUnlocked()
		{
			// level update interval
			if ( Time.time < lastUpdatedPage + UpdateInterval ) {
				return;
			}
			lastUpdatedPage = Time.time;

			// find last unlocked level
			var next = -1;
			for ( var i = levels.Count - 1 ; i >= 0; i-- ) {
				if ( levels[i].Unlocked ) {
					next = FindPage( levels[i] );
					break;
				} 
			}

			// do nothing when it is the same page
			if ( next == currentPage ) {
				return;
			}

			UpdateLevels( next );
			AnimateLevels();
		}

		public void GoToPage( SpectrumLevel level )
		{
			var next = FindPage( level );

			// do nothing when it is the same page
			if ( next == currentPage ) {
				return;
			}

			UpdateLevels( next );
		}

		/// <summary>
		/// For example, index 10 is page 1. A level not in the list gives IndexOf -1, and -1 / 9
		/// truncates to page 0.
		/// </summary>
		int FindPage( SpectrumLevel level )
		{
			var levelIdx = GetCurrentIdx( level );
			var pageIdx = levelIdx / LevelsPerPage;
			pageIdx = Mathf.Clamp( pageIdx, 0, lastPage );

			return pageIdx;
		}

		// load specific page
		void UpdateLevels( int page )
		{
			// save current page
			currentPage = page;

			// remove existing
			RemoveLevels();
			// add levels per page
			var lower = page * LevelsPerPage;
			// The upper bound is exclusive, and the last page may hold fewer than nine levels.
			var upper = lower + LevelsPerPage;
			for ( var i = lower; i < upper; i++ ) {
				if ( i >= levels.Count ) {
					break;
				}
				AddLevel( levels[i] );
			}

			_hook.GridLevels.Reposition();
		}

		/// <summary>
		/// Levels go back to the cache hidden, not destroyed, so they can be shown again.
		/// </summary>
		void RemoveLevels()
		{
			foreach ( var level in current ) {
				level.Hook.transform.parent = _cache.transform;
				level.Hook.gameObject.SetActive( false );
			}
			current.Clear();
		}

		void AddLevel( SpectrumLevel level )
		{
			current.Add( level );

			level.Hook.transform.parent = _hook.GridLevels.transform;
			level.Hook.gameObject.SetActive( true );
		}

		// animate
		void AnimateLevels()
		{
			// Replays every tweener under the grid, which means only the page on screen.
			var tweeners = _hook.GridLevels.gameObject.GetComponentsInChildren<LeanTweener>();
			foreach ( var tweener in tweeners ) {
				tweener.Play();
			}
		}

		// destroy the current levels object
		public void ClearLevels()
		{
			foreach ( var level in levels ) {
				// unsubscribe event
				level.OnSelectLevel -= OnSelectLevelHandler;
				// destroy prefab object
				NGUITools.Destroy( level.Hook.gameObject );
			}
			// clear levels
			levels.Clear();
			// current holds only entries of levels, all destroyed above.
			current.Clear();
		}

		// store level when selected
		void OnSelectLevelHandler( SpectrumLevel level )
		{
			currentIdx = GetCurrentIdx( level );
			OnSelectLevel( level );
		}

		int GetCurrentIdx( SpectrumLevel level )
		{
			return levels.IndexOf( level );
		}

		public void PreviousLevel()
		{
			GoToLevel( false );
		}

		public void NextLevel()
		{
			GoToLevel( true );
		}

		/// <summary>
		/// A locked neighbour does nothing. Stepping past either end shows the first or last page
		/// and raises OnSelectLevel with null.
		/// </summary>
		void GoToLevel( bool forward )
		{
			// level update interval
			if ( Time.time < lastUpdatedLevel + UpdateInterval ) {
				return;
			}

			var move = !forward ? -1 : 1;
			var target = currentIdx + move;
			SpectrumLevel level = null;
			if ( 0 <= target && target < levels.Count ) {

				level = levels[target];
				if ( _debugFlags.EnableLevelLocking && !level.Unlocked ) {
					// skip
					return;
				}

				// save current level
				currentIdx = target;

				// The throttle timestamp is taken only when the step succeeds, so blocked or edge
				// presses do not delay the next one.
				lastUpdatedLevel = Time.time; // set only on sucess
			} else {
				// reset page
				UpdateLevels( forward == false ? 0 : lastPage );
			}

			OnSelectLevel( level );
		}

		/// <summary>
		/// Rates the current level and opens the next one. Returns true only with locking enabled
		/// and the last level just played.
		/// </summary>
		public bool UpdateLevelProgress( PlayerGameProgressData progress )
		{
			// update current level
			levels[currentIdx].Rating = progress.Score;

			if ( _debugFlags.EnableLevelLocking ) {
				// check if next level to unlock
				var next = currentIdx + 1;
				if ( next < levels.Count ) {
					// unlock it
					levels[next].ToggleLock( true );
				}
				// check if last level
				if ( currentIdx == levels.Count - 1 ) {
					// probably reached the last unlocked, game completed
					return true;
				}
			}

			return false;
		}
	}
}
