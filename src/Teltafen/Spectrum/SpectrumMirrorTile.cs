/*
 * A tile that turns incoming light instead of passing it straight on. Its label is mirrored for
 * the Right flag. ApplyLight works out the next cell from the light's source and the mirror's
 * flags, without storing the light or changing its own colour.
 */
using UnityEngine;

namespace Teltafen.Spectrum
{
	public class SpectrumMirrorTile : SpectrumDisabledTile
	{
		//gets a color light in and bounces the light in a certain direction
		public SpectrumMirrorTile(SpectrumTileHook hook, SpectrumTileData data) : base(hook, data)
		{
			Hook.LabelTile.text = "\uF1BF";
			RotateMirror();
			Hook.LabelTile.color = SpectrumColor.White.GetColor();
		}

		public override Vector2 ApplyLight(bool apply, SpectrumTileBase light, Vector2 lightFrom)
		{
			// Light from its own cell gives the (-1,-1) result, as it does in the base class.
			if(lightFrom.Equals(Position))
				return new Vector2(-1, -1);
				
			int l = (MirrorType & SpectrumMirrorType.Left) == SpectrumMirrorType.Left ? -1 : 1;
			int l2 = 1;

			// Example with no Left flag (l = 1), Position (2,2) and lightFrom (3,2): 2 > 2 fails
			// but 3 > 2 holds, so with Right set l2 = -1 and the result is (3,2) - (1,1) = (2,1).
			if(lightFrom.y * l > Position.y * l || lightFrom.x > Position.x)
			{
				bool lhs = (MirrorType & (SpectrumMirrorType.Left | SpectrumMirrorType.Up)) != 0;
				bool rhs = (MirrorType & (SpectrumMirrorType.Right | SpectrumMirrorType.Down)) != 0;

				if(!lhs && !rhs)
					return new Vector2(-1, -1);
				
				l2 = -1;
			}

			return lightFrom + l2 * new Vector2(1, 1 * l);
		}

		private void RotateMirror()
		{
			if((MirrorType & SpectrumMirrorType.Right) == SpectrumMirrorType.Right)
				Hook.LabelTile.transform.Rotate(new Vector3(0, 180, 0));
		}

		public override void Destroy()
		{
			// A second 180-degree turn undoes the one from the constructor before the hook is
			// released.
			RotateMirror();
			base.Destroy();
		}

		public override void Reset()
		{

		}
	}
}
