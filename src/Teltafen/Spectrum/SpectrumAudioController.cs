/*
 * Applies audio settings through the scene references held in SpectrumAudioHook. Music on/off and
 * music volume act directly on the music AudioSource. Effect settings are only stored and are
 * applied on each PlaySound call.
 */
using UnityEngine;

using Teltafen.Spectrum;

public class SpectrumAudioHook  : MonoBehaviour
{
	public AudioListener Listener;
	public AudioSource SourceMusic;
}

namespace Teltafen.Spectrum
{
	public class SpectrumAudioController : IAudioController
	{
		private SpectrumAudioHook _hook;
		
		private bool playMusic = true;
		private bool playEffects = true;
		
		private float volumeMusic = 1.0f;
		private float volumeEffects = 0.8f;
		
		public SpectrumAudioController(SpectrumAudioHook hook)
		{
			_hook = hook;
		}
		
		public void TogglePlayMusic(bool enable)
		{
			playMusic = enable;

			if ( playMusic )
			{
				_hook.SourceMusic.Play();
			}
			else
			{
				_hook.SourceMusic.Stop();
			}
		}
		
		public void TogglePlayEffects(bool enable)
		{
			playEffects = enable;
		}
		
		public void UpdateMusicVolume(float volume)
		{
			volumeMusic = volume;

			_hook.SourceMusic.volume = volumeMusic;
		}
		
		public void UpdateEffectsVolume(float volume)
		{
			volumeEffects = volume;
		}
		
		public void PlaySound(AudioClip clip)
		{
			if( !playEffects )
				return;
			
			// Effects play through NGUITools at the stored volumeEffects, which is 0.8 until
			// changed.
			NGUITools.PlaySound(clip,volumeEffects);
		}
	}
}
