using Zenject;
using UnityEngine;

namespace Teltafen.Spectrum
{
	/// <summary>
	/// Spectrum tile cache anchor.
	/// </summary>
	public class SpectrumTileCacheAnchor : MonoBehaviour
	{}

}
