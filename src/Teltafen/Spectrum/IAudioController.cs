/*
 * Music and effects switched on or off separately; clips played once.
 */
using UnityEngine;

namespace Teltafen.Spectrum
{
	public interface IAudioController
	{
		void TogglePlayMusic(bool enable);
		void TogglePlayEffects(bool enable);
		void PlaySound(AudioClip clip);
	}
}
