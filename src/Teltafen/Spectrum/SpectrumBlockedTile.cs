using UnityEngine;

namespace Teltafen.Spectrum
{
	//blocks the light in the path, doesn't pass light color through, does not absorb light color
	public class SpectrumBlockedTile : SpectrumDisabledTile
	{
		public SpectrumBlockedTile(SpectrumTileHook hook, SpectrumTileData data) : base(hook, data)
		{
			// Grey face; the shadow is 0.1 darker per channel (0.43 to 0.33).
			float basic = 0.4296875f;
			Hook.SpriteTile.color = new Color(basic, basic, basic, 1f);
			basic -= 0.1f;
			Hook.SpriteShadow.color = new Color(basic, basic, basic, 1f);
			Hook.SpriteStripes.enabled = true;
		}

		public override Vector2 ApplyLight(bool apply, SpectrumTileBase light, Vector2 lightFrom)
		{
			// (-1, -1) stops the light here; this tile never takes a colour.
			return new Vector2(-1, -1);
		}

		public override void Reset()
		{

		}
	}
}
