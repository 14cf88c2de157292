/*
 * Scene references for the levels panel: pack label and level grid.
 */
using UnityEngine;

namespace Teltafen.Spectrum
{
	public class SpectrumUILevelsHook : MonoBehaviour
	{
		public UILabel LabelPack;
		public UIGrid GridLevels;
	}
}
