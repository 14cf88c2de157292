/*
 * A MonoBehaviour whose only member is a public pack button field.
 */
using UnityEngine;
using Zenject;

namespace Teltafen.Spectrum
{
	/// <summary>
	/// Spectrum pack.
	/// </summary>
	public class SpectrumPackHook : MonoBehaviour
	{
		
		public UIButton BtnPack;

		public SpectrumPackHook() {}

	}
}
