/*
 * Sweeps random light colors across the menu title's letters in a coroutine. Each step colors one
 * more letter and returns the letter 15 steps behind to the base color. It then rebuilds the title
 * with NGUI color tags and splits it at '|' into the top and bottom labels.
 */
using System.Collections;
using UnityEngine;

namespace Teltafen.Spectrum
{
	public class SpectrumUIMenuHook : MonoBehaviour
	{
		public UILabel LabelTitle;
		public UILabel LabelTop;
		public UILabel LabelBottom;

		public Color ColorBase;

		public Color[] ColorLights;

		public AudioClip AudioClipExit;

		string _title = "COLOURED|LIGHTS";
		Color[] _colors;

		void Awake()
		{
			// One color per character, the '|' included, so color indices match title indices.
			_colors = new Color[_title.Length];
			for ( var i = 0; i < _colors.Length; i++ ) {
				_colors[i] = ColorBase;
			}
		}

		public void DoAnimationSpeedThrough()
		{
			StartCoroutine( AnimationSpeedThrough( 0.05f, 15 ) );
		}

		IEnumerator AnimationSpeedThrough( float interval, int lighted )
		{
			var acc = 0.0f;
			var current = -1;
			// For the 15-character title and 15 lit letters, max is 29; the last steps return the
			// final letters to base.
			var max = _title.Length + lighted - 1;
			var newColor = GetRandomColor();
			for ( var next = 0; next < max; ) {
				
				// Moves at most one letter per frame once 0.05 s has built up, so low frame rates
				// slow the sweep.
				if ( acc >= interval ) {
					acc = 0;
					next++;
				}

				if ( current != next ) {
					current = next;
					if ( next < _title.Length ) {
						// Chosen to differ from the previous letter's color, so neighbouring lit
						// letters never share one.
						newColor = GetRandomColor( newColor );
						_colors[next] = newColor;
					}
					if ( next >= lighted ) {
						var before = next - lighted;
						_colors[before] = ColorBase;
					}
					var combined = GetTitle();
					var split = combined.Split('|');
					// Each label gets a newline on the side of the other half, putting top and
					// bottom text on separate lines.
					LabelTop.text = split[0] + "\n";
					LabelBottom.text = "\n" + split[1];
				}

				acc += Time.deltaTime;
				yield return 0;
			}
		}

		Color GetRandomColor()
		{
			return ColorLights[Random.Range( 0, ColorLights.Length )];
		}

		Color GetRandomColor( Color previous )
		{
			var random = GetRandomColor();
			while ( random == previous ) {
				random = GetRandomColor();
			}
			return random;
		}

		string GetTitle()
		{
			var title = string.Empty;
			for ( var i = 0; i < _title.Length; i++ ) {
				if ( _title[i] == '|' ) {
					// The separator gets no color tag, so Split finds it cleanly.
					title += _title[i];
				} else {
					title += ColorToHex( _colors[i] );
					title += _title[i];
				}
			}
			return title;
		}

		string ColorToHex( Color32 color )
		{
			// Color32 gives 0–255 bytes, formatted as an NGUI [RRGGBB] color tag.
			return string.Format( "[{0:X2}{1:X2}{2:X2}]", color.r, color.g, color.b );
		}
	}
}
