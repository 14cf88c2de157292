/*
 * Wraps a level's button object as an EZData binding context. The constructor numbers the level
 * from its zero-based index, names the object, binds the object's item context to this level and
 * hooks the button's click. ToggleLock then decides whether later clicks reach OnSelectLevel
 * subscribers.
 */
using System;
using UnityEngine;
using EZData;

namespace Teltafen.Spectrum
{
	/// <summary>
	/// Binding context of one level object: its number, rating and lock. A press on the level
	/// button raises OnSelectLevel while the level is unlocked.
	/// </summary>
	public class SpectrumLevel : Context
	{
		public event Action<SpectrumLevel> OnSelectLevel;

		#region Bindings

		private readonly Property<int> _privateNumberProperty = new Property<int>();
		public Property<int> NumberProperty
		{
			get { return _privateNumberProperty; }
		}

		public int Number
		{
			get { return NumberProperty.GetValue(); }
			set { NumberProperty.SetValue(value); }
		}

		private readonly Property<int> _privateRatingProperty = new Property<int>();
		public Property<int> RatingProperty
		{
			get { return _privateRatingProperty; }
		}

		public int Rating
		{
			get { return RatingProperty.GetValue(); }
			set { RatingProperty.SetValue(value); }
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

		public SpectrumLevel(int index, SpectrumMap map, SpectrumLevelHook hook)
		{
			// Number is set before the object is renamed, because the name reads it. Index 0 gives
			// Number 1 and the name "Level 1".
			Number = index + 1;
			Map = map;
			Hook = hook;

			Hook.gameObject.name = "Level " + Number;
			// The hook's object must carry an NguiItemDataContext; binding it to this context lets
			// the UI show Number, Rating and Unlocked.
			Hook.GetComponent<NguiItemDataContext>().SetContext(this);
			UIEventListener.Get(Hook.BtnLevel.gameObject).onClick += BtnLevelOnClickHandler;
		}

		public SpectrumMap Map { get; private set; }
		public SpectrumLevelHook Hook { get; private set; }

		public void ToggleLock(bool unlocked)
		{
			Unlocked = unlocked;
		}

		private void BtnLevelOnClickHandler(GameObject go)
		{
			// A click on a locked level is dropped, and with no subscriber nothing is raised.
			if (Unlocked && OnSelectLevel != null)
			{
				OnSelectLevel(this);
			}
		}
	}
}
