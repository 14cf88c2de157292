/*
 * Holds the UIGrid that displays the current page of packs.
 */
using UnityEngine;

namespace Teltafen.Spectrum
{
	public class SpectrumUIPacksHook : MonoBehaviour
	{
		public UIGrid GridPacks;
	}
}
