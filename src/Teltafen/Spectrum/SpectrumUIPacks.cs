/*
 * Builds one SpectrumPack per pack name from the database at construction, parks them hidden under
 * a Cache object, and shows them four at a time in the hook's grid. Paging moves the current four
 * back to the cache and the next slice into the grid, with a half-second throttle and a replayed
 * tween. Progress and lock updates are read back from SpectrumDatabase and pushed to the matching
 * packs, and only unlocked packs raise OnSelectPack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using EZData;

namespace Teltafen.Spectrum
{
	public class SpectrumUIPacks : Context
	{
		private const int PacksPerPage = 4;
		private const float UpdateInterval = 0.5f;

		private IUIHelper _helper;
		private SpectrumUIPacksHook _hook;
		private IFactoryUntyped<SpectrumPack> _packFactory;
		private SpectrumDatabase _database;

		private List<SpectrumPack> _packs = new List<SpectrumPack>();
		private List<SpectrumPack> _current = new List<SpectrumPack>();
		private GameObject _cache;

		private float lastUpdated;
		private int lastPage;
		private int currentPage;

		public event Action<SpectrumPack> OnSelectPack;

		public SpectrumUIPacks(IUIHelper helper, SpectrumUIPacksHook hook, IFactoryUntyped<SpectrumPack> packFactory, SpectrumDatabase database)
		{
			_helper = helper;
			_helper.AttachPanel(hook.gameObject);

			_hook = hook;
			_packFactory = packFactory;
			_database = database;

			_cache = new GameObject("Cache");
			_helper.AttachChild(hook.gameObject, _cache);

			SetupPacks();
		}

		private void SetupPacks()
		{
			List<MapPackName> names = _database.GetAllMapPackIDName();
			List<MapPackData> data = _database.GetAllPackData();

			for(int i = 0; i < names.Count; i++)
			{
				int packId = names[i].ID;
				// Pack data is matched to each name by ID, not by list position.
				MapPackData d = data.Find(a => a.ID == packId);
				SpectrumPack pack = _packFactory.Create(i, names[i].Name, d);

				_helper.AttachChild(_cache.gameObject, pack.Hook.gameObject);
				pack.Hook.gameObject.SetActive(false);

				pack.ToggleLock(!d.IsLocked);
				pack.OnSelectPack += OnSelectPackHandler;
				_packs.Add(pack);
			}

			//Round page down
			int lastPage = _packs.Count / PacksPerPage;
			int overflow = _packs.Count % PacksPerPage;

			// Example: 9 packs give 9/4 = 2 with overflow 1, so pages 0 to 2; 8 packs give 2 with
			// overflow 0, so lastPage drops to 1.
			if(overflow == 0)
				lastPage--;

			this.lastPage = lastPage;
			currentPage = 0;

			UpdatePage(currentPage);
		}

		private void UpdatePage(int page)
		{
			ClearCurrentPacks();
			currentPage = page;
			// Page 2 of nine packs starts at index 8, and the count check stops after that one
			// pack.
			int index = page * PacksPerPage;
			int length = index + PacksPerPage;

			for(int i = index; i < length; i++)
			{
				if(i >= _packs.Count)
					break;

				AddCurrentPack(_packs[i]);
			}

			_hook.GridPacks.Reposition();
		}

		private void ClearCurrentPacks()
		{
			foreach(SpectrumPack pack in _current)
			{
				_helper.AttachChild(_cache, pack.Hook.gameObject);
				pack.Hook.gameObject.SetActive(false);
			}

			_current.Clear();
		}

		private void AddCurrentPack(SpectrumPack pack)
		{
			_current.Add(pack);
			_helper.AttachChild(_hook.GridPacks.gameObject, pack.Hook.gameObject);
			pack.Hook.gameObject.SetActive(true);
		}

		public void PreviousPacks()
		{
			GoToPage(false);
		}

		public void NextPacks()
		{
			GoToPage(true);
		}

		public void GoToPage(bool forward)
		{
			// Calls within UpdateInterval of the last accepted one are dropped; the timestamp is
			// taken even when clamping leaves the page unchanged.
			if(Time.time < lastUpdated + UpdateInterval)
				return;
			
			lastUpdated = Time.time;

			int page = currentPage;

			page += forward ? 1 : -1;
			page = Mathf.Clamp(page, 0, lastPage);

			if(page == currentPage)
				return;
			
			UpdatePage(page);
			AnimatePage();
		}

		private void AnimatePage()
		{
			// Cached packs were reparented away and deactivated, and inactive children are skipped
			// here, so only the visible page animates.
			LeanTweener[] tweens = _hook.GridPacks.gameObject.GetComponentsInChildren<LeanTweener>();

			foreach(var tween in tweens)
				tween.Play();
		}

		public void ResetPage()
		{
			UpdatePage(0);
		}

		private void OnSelectPackHandler(SpectrumPack pack)
		{
			if(!pack.Unlocked)
				return;
			
			if(OnSelectPack != null)
				OnSelectPack(pack);
		}

		public void UpdatePackProgress(bool isLastLevel, PlayerGameProgressData progress)
		{
			MapPackData data = _database.GetPackDataByID(progress.PackID);
			SpectrumPack pack = _packs.Find(a => a.Id == progress.PackID);
			pack.UpdateProgress(data);

			// Only when isLastLevel is true are the lock states of all packs reloaded; otherwise
			// just this pack's progress is redrawn.
			if(isLastLevel)
				RefreshPackLocks();
		}

		public void RefreshPackLocks()
		{
			List<MapPackData> data = _database.GetAllPackData();

			foreach(SpectrumPack pack in _packs)
			{
				MapPackData d = data.Find(a => a.ID == pack.Id);
				pack.ToggleLock(!d.IsLocked);
			}
		}

		/// <summary>
		/// Rereads every pack's data and updates its progress and lock state; the current page is
		/// left as it is.
		/// </summary>
		public void ResetAllProgress()
		{
			List<MapPackData> data = _database.GetAllPackData();

			foreach(SpectrumPack pack in _packs)
			{
				MapPackData d = data.Find(a => a.ID == pack.Id);

				pack.UpdateProgress(d);
				pack.ToggleLock(!d.IsLocked);

			}
		}
	}
}
