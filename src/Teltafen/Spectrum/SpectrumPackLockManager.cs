/*
 * Decides which map packs to unlock and returns just those packs; when the debug flag turns
 * locking off, every pack is unlocked and returned instead.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Teltafen.Spectrum
{
	public class SpectrumPackLockManager
	{
		public const int InitialPackUnLock = 2;
		public const int InitialPackUnLockSpeed = 1;
		public const int TutorialEndUnlock = 3;
		public const int TutorialEndUnlockAmount = -1;

		private DebugFlags _debugFlags;

		public SpectrumPackLockManager(DebugFlags debugFlags)
		{
			_debugFlags = debugFlags;
		}

		public int GetInitialPackUnlock()
		{
			return InitialPackUnLock;
		}

		public int GetInitialPackUnLockSpeed()
		{
			return InitialPackUnLockSpeed;
		}

		public int GetTutorialEndUnlock()
		{
			return TutorialEndUnlock;
		}

		public int GetTutorialEndUnlockAmount()
		{
			return TutorialEndUnlockAmount;
		}

		public List<MapPackData> CheckInitialUnlock(List<MapPackData> packDataList)
		{
			List<MapPackData> list = new List<MapPackData>();
			// Sorts the caller's list in place by ID, so the index-based unlocking below picks the
			// lowest IDs.
			packDataList.Sort((MapPackData data1, MapPackData data2) =>
			{
				return data1.ID.CompareTo(data2.ID);
			});
			if (!_debugFlags.EnablePackLocking) {
				foreach (MapPackData data in packDataList) {
					data.IsLocked = false;
				}
				list.AddRange(packDataList);
			} else {
				// Needs at least InitialPackUnLock (2) packs in the list, or the index throws.
				for (int i = 0; i < InitialPackUnLock; i++) {
					packDataList[i].IsLocked = false;
					list.Add(packDataList[i]);
				}
			}

			return list;
		}

		public List<MapPackData> CheckLocks(int packID, List<MapPackData> packDataList)
		{
			List<MapPackData> list = new List<MapPackData>();
			if (!_debugFlags.EnablePackLocking) {
				foreach (MapPackData data in packDataList) {
					data.IsLocked = false;
				}
				list.AddRange(packDataList);
			} else {
				// Finishing pack 0 or 1 unlocks only the pack with the next ID, e.g. 1 unlocks 2;
				// that pack must exist, since Find returns null otherwise.
				if (packID < InitialPackUnLock) {
					int nextID = packID + 1;
					MapPackData data = packDataList.Find(a => a.ID == nextID);
					data.IsLocked = false;
					list.Add(data);
				} else if (packID == InitialPackUnLock) {
					if (packDataList == null || packDataList.Count == 0) {
						return list;
					}
					foreach (MapPackData data in packDataList) {
						if (data.ID > packID) {
							data.IsLocked = false;
							list.Add(data);
						}
					}
				}
			}

			return list;
		}
	}
}
