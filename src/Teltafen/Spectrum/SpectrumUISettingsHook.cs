/*
 * Move tweens for the reset prompt; when TweenReset finishes, the settings reset check runs.
 */
using UnityEngine;

namespace Teltafen.Spectrum
{
	public class SpectrumUISettingsHook : TeltafenHook
	{
		public LeanTweenMove TweenReset;
		public LeanTweenMove TweenConfirm;
	}
}
