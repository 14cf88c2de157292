/*
 * An unclickable tile that passes only when the colours reaching it, combined through the base
 * ApplyLight, equal RequiredColor exactly; extra colour bits also fail, with FailRequired.
 */
using UnityEngine;

namespace Teltafen.Spectrum
{
	public class SpectrumRequiredTile : SpectrumDisabledTile
	{
		//needs to have certain colors for it to be passed
		public SpectrumRequiredTile(SpectrumTileHook hook, SpectrumTileData data) : base(hook, data)
		{
			Hook.LabelTile.text = "\uF189";
			Hook.LabelTile.color = RequiredColor.GetColor();
		}

		public override bool CheckValid()
		{
			return RequiredColor == CombinedColor;
		}

		public override SpectrumTileResult CheckConditionSatisfied()
		{
			return CheckValid() ? SpectrumTileResult.Pass : SpectrumTileResult.FailRequired;
		}
	}
}
