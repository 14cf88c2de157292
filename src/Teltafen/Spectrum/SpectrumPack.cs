using System;
using UnityEngine;
using EZData;

namespace Teltafen.Spectrum
{
	/// <summary>
	/// Binding context of one pack object: its name, stars so far of stars in the pack, and lock.
	/// A press on the pack button raises OnSelectPack, locked or not.
	/// </summary>
	public class SpectrumPack : Context
	{
		public event Action<SpectrumPack> OnSelectPack;

		#region Bindings

		private readonly Property<string> _privateNameProperty = new Property<string>();
		public Property<string> NameProperty
		{
			get { return _privateNameProperty; }
		}

		public string Name
		{
			get { return NameProperty.GetValue(); }
			set { NameProperty.SetValue(value); }
		}

		private readonly Property<string> _privateStarsProperty = new Property<string>();
		public Property<string> StarsProperty
		{
			get { return _privateStarsProperty; }
		}

		public string Stars
		{
			get { return StarsProperty.GetValue(); }
			set { StarsProperty.SetValue(value); }
		}

		private readonly Property<bool> _privateUnlockedProperty = new Property<bool>();
		public Property<bool> UnlockedProperty
		{
			get { return _privateUnlockedProperty; }
		}

		public bool Unlocked
		{
			get { return UnlockedProperty.GetValue(); }
			set { UnlockedProperty.SetValue(value); }
		}

		#endregion

		public SpectrumPack(int id, string name, MapPackData data, SpectrumPackHook hook)
		{
			Id = id;
			Name = name;
			Hook = hook;

			Hook.gameObject.name = name;
			Hook.GetComponent<NguiItemDataContext>().SetContext(this);
			UIEventListener.Get(Hook.BtnPack.gameObject).onClick += BtnPackOnClickHandler;

			UpdateProgress(data);
		}

		public int Id { get; private set; }
		public SpectrumPackHook Hook { get; private set; }

		public void ToggleLock(bool unlocked)
		{
			Unlocked = unlocked;
		}

		/// <summary>
		/// Shows the pack's stars as "so far/in pack", e.g. "7/30".
		/// </summary>
		public void UpdateProgress(MapPackData data)
		{
			Stars = data.TotalProgress + "/" + data.TotalStars;
		}

		private void BtnPackOnClickHandler(GameObject go)
		{
			if (OnSelectPack != null)
			{
				OnSelectPack(this);
			}
		}
	}
}
