/*
 * Labels, star widgets and per-rating clips used by SpectrumUIResults.
 */
using UnityEngine;

namespace Teltafen.Spectrum
{
	public class SpectrumUIResultsHook : MonoBehaviour
	{
		public UILabel LabelResult;
		public UILabel LabelRating;
		public UIWidget[] Ratings;

		public AudioClip[] Clips;
	}
}
