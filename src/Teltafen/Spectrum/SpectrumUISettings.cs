/*
 * Keeps the music and effects toggles in step with the audio controller and PlayerPrefs, and runs
 * a two-step progress reset. Effects load at once and music after a one-second timer; each toggle
 * change is applied and saved by its handler. ShowReset shows the reset prompt, and ConfirmReset
 * marks the request and hides it. DoReset acts only when TweenReset finishes with that mark set.
 */
using System;
using UnityEngine;
using EZData;

namespace Teltafen.Spectrum
{
	public class SpectrumUISettings : Context
	{
		/// <summary>
		/// PlayerPrefs keys; values are stored as 1 for on and 0 for off.
		/// </summary>
		private const string KeyMusic = "Spectrum_Settings_Music";
		private const string KeyEffects = "Spectrum_Settings_Effects";

		public Action OnResetProgress;

		private SpectrumUISettingsHook _hook;
		private IAudioController _audioController;
		private DebugFlags _debugFlags;
		private ISocialPlatformManager _socialPlatformManager;

		#region Bindings

		private readonly Property<bool> _privateMusicProperty = new Property<bool>();
		public Property<bool> MusicProperty
		{
			get { return _privateMusicProperty; }
		}

		public bool Music
		{
			get { return MusicProperty.GetValue(); }
			set { MusicProperty.SetValue(value); }
		}

		private readonly Property<bool> _privateEffectsProperty = new Property<bool>();
		public Property<bool> EffectsProperty
		{
			get { return _privateEffectsProperty; }
		}

		public bool Effects
		{
			get { return EffectsProperty.GetValue(); }
			set { EffectsProperty.SetValue(value); }
		}

		private readonly Property<bool> _privateAllowResetProperty = new Property<bool>();
		public Property<bool> AllowResetProperty
		{
			get { return _privateAllowResetProperty; }
		}

		public bool AllowReset
		{
			get { return AllowResetProperty.GetValue(); }
			set { AllowResetProperty.SetValue(value); }
		}

		#endregion

		/// <summary>
		/// Set by ConfirmReset and consumed by DoReset, so a tween finishing after ShowReset or
		/// CancelReset does nothing.
		/// </summary>
		private bool reset;

		public SpectrumUISettings(IUIHelper helper, SpectrumUISettingsHook hook, IAudioController audioController, DebugFlags debugFlags, ISocialPlatformManager socialPlatformManager)
		{
			helper.AttachPanel(hook.gameObject);

			_hook = hook;
			_audioController = audioController;
			_debugFlags = debugFlags;
			_socialPlatformManager = socialPlatformManager;

			_hook.TweenReset.AddOnFinished(DoReset);

			MusicProperty.OnChange += MusicOnChangeHandler;
			EffectsProperty.OnChange += EffectsOnChangeHandler;

			Setup();
		}

		private void Setup()
		{
			SetupEffects();

			//Small time interval added to prevent play menu triggering effects.
			_hook.StartTimer(1f, SetupMusic);
		}

		private void SetupEffects()
		{
			// A missing key means the setting was never saved, so it defaults to on.
			if(PlayerPrefs.HasKey(KeyEffects))
				Effects = PlayerPrefs.GetInt(KeyEffects) == 1;
			else
				Effects = true;

			// Called directly so the loaded value reaches the audio controller and is written back
			// to PlayerPrefs.
			EffectsOnChangeHandler();
		}

		private void SetupMusic()
		{
			if(PlayerPrefs.HasKey(KeyMusic))
				Music = PlayerPrefs.GetInt(KeyMusic) == 1;
			else
				Music = true;

			MusicOnChangeHandler();
		}

		private void MusicOnChangeHandler()
		{
			_audioController.TogglePlayMusic(Music);
			PlayerPrefs.SetInt(KeyMusic, Music ? 1 : 0);
		}

		private void EffectsOnChangeHandler()
		{
			_audioController.TogglePlayEffects(Effects);
			PlayerPrefs.SetInt(KeyEffects, Effects ? 1 : 0);
		}

		public void ShowReset()
		{
			_hook.TweenReset.Play(true);
			_hook.TweenConfirm.Play(true);
		}

		public void HideReset()
		{
			_hook.TweenReset.Play(false);
			_hook.TweenConfirm.Play(false);
		}

		public void ConfirmReset()
		{
			reset = true;
			HideReset();
		}

		public void CancelReset()
		{
			HideReset();
		}

		private void DoReset()
		{
			if(!reset)
				return;

			reset = false;

			// Achievements are reset only when the debug flag allows it; the progress reset itself
			// goes to OnResetProgress subscribers.
			if(_debugFlags.EnableAchievementReset)
				_socialPlatformManager.ResetAchievements();

			if(OnResetProgress != null)
				OnResetProgress();
		}
	}
}
