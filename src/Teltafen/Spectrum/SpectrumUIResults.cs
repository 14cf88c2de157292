/*
 * Drives the results panel. ShowSolution plays the sound for a rating. ShowResult sets the
 * headline and a hint bound through DescriptionProperty, and fades in one star widget per rating
 * point.
 */
using UnityEngine;
using EZData;

namespace Teltafen.Spectrum
{
	public class SpectrumUIResults : Context
	{
		private SpectrumUIResultsHook _hook;
		private IAudioController _audioController;

		private readonly Property<string> _privateDescriptionProperty = new Property<string>();
		public Property<string> DescriptionProperty
		{
			get { return _privateDescriptionProperty; }
		}

		public string Description
		{
			get { return DescriptionProperty.GetValue(); }
			set { DescriptionProperty.SetValue(value); }
		}

		public SpectrumUIResults(IUIHelper helper, SpectrumUIResultsHook hook, IAudioController audioController)
		{
			helper.AttachPanel(hook.gameObject);

			_hook = hook;
			_audioController = audioController;
		}

		public void ShowSolution(SpectrumGameResult result)
		{

			// Clips is indexed by the rating itself, so it needs an entry at every rating used,
			// e.g. length 4 for rating 3.
			AudioClip clip = _hook.Clips[result.Rating];
			_audioController.PlaySound(clip);
		}


		public void ShowResult(SpectrumGameResult result, SpectrumLevel level)
		{
			string label = string.Empty;

			switch(result.Rating)
			{
				case 1: label = "Good Job!"; break;
				case 2: label = "Awesome!"; break;
				case 3: label = "Perfect!"; break;
			}

			_hook.LabelResult.text = label;

			if(result.Rating > 2)
			{
				Description = "You got all 3 STARS!";
			}
			else
			{
				// Rating 2 quotes Map.ThreeStar and rating 1 quotes Map.TwoStar; any other rating
				// leaves 0.
				int ratingGuide = 0;

				if(result.Rating == 2) ratingGuide = level.Map.ThreeStar;
				else if(result.Rating == 1) ratingGuide = level.Map.TwoStar;

				Description = string.Format("Use only {0} bulbs to get the next STAR!", ratingGuide);
			}

			// All stars are hidden first, so stars from an earlier call are not left showing.
			foreach(UIWidget widget in _hook.Ratings)
				widget.alpha = 0f;
			
			UIWidget[] ratings = _hook.Ratings;

			for(int i = 0; i < ratings.Length; i++)
			{
				// Rating 2 fades in widgets 0 and 1 only.
				if(i < result.Rating)
				{
					LeanTweenAlpha tween = ratings[i].gameObject.GetComponent<LeanTweenAlpha>();
					tween.Play();
				}
			}
		}
	}
}
