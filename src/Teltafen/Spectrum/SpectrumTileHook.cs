/*
 * Holds the widgets and sounds of one tile and can return them to a blank, default-sized state so
 * the tile can be reused.
 */
using UnityEngine;
using Zenject;

namespace Teltafen.Spectrum
{
	/// <summary>
	/// Spectrum tile hook.
	/// </summary>
	public class SpectrumTileHook : MonoBehaviour
	{
		public UIButton BtnTile;
		public UIButtonOffset OffsetTile;
		public UISprite SpriteTile;
		public UISprite SpriteShadow;
		public LeanTweenAlpha TweenPass;
		public LeanTweenAlpha TweenError;
		public UILabel LabelPass;
		public UILabel LabelTile;
		public UILabel LabelLight;
		public UISprite SpriteStripes;
		public AudioClip ClipOn;
		public AudioClip ClipOff;
		public AudioClip ClipError;

		public SpectrumTileHook()
		{}

		/// <summary>
		/// Reset this instance.
		/// </summary>
		public void Reset()
		{
			BtnTile.enabled = true;
			BtnTile.isEnabled = true;
			OffsetTile.enabled = true;

			// Tile and shadow start from the None colour, 0.8 grey; the shadow is 0.3 darker per
			// channel, giving 0.5.
			Color c = SpectrumColor.None.GetColor();
			BtnTile.defaultColor = c;
			BtnTile.hover = c;
			BtnTile.pressed = c;
			SpriteTile.color = c;
			c.r -= 0.3f;
			c.g -= 0.3f;
			c.b -= 0.3f;
			SpriteShadow.color = c;
			LabelTile.color = Color.white;
			// Labels stay white but fully transparent, so they are hidden until set.
			LabelTile.alpha = 0;
			LabelLight.color = Color.white;
			LabelLight.alpha = 0;
			SpriteStripes.enabled = false;
			Resize (1f);
		}

		/// <summary>
		/// Resizes the tile based off the multiplier.
		/// </summary>
		/// <param name="factor">Factor.</param>
		public void Resize(float factor)
		{
			TeltafenWidgetHelper widgetHelper = this.gameObject.GetComponent<TeltafenWidgetHelper>();
			// Without a TeltafenWidgetHelper component, resizing does nothing.
			if (widgetHelper != null) {
				widgetHelper.Resize (factor);
			}
		}
	}
}
