/*
 * A hole in the board: it shows a mark, ignores presses and clicks, and counts as valid only while
 * no light colour reaches it through ApplyLight; otherwise the level check reports FailEmpty.
 */
using UnityEngine;

namespace Teltafen.Spectrum
{
	public class SpectrumEmptyTile : SpectrumTileBase
	{
		public SpectrumEmptyTile(SpectrumTileHook hook, SpectrumTileData data) : base(hook, data) 
		{
			Hook.LabelTile.text = "×";
			Hook.LabelTile.color = SpectrumColor.None.GetColor();
		}

		#region implemented abstract members of SpectrumTileBase

		public override void InternalOnClickHandler(GameObject go, bool state)
		{

		}

		public override void Click(SpectrumColor selected)
		{

		}

		public override bool CheckValid()
		{
			return CombinedColor == SpectrumColor.None;
		}

		public override SpectrumTileResult CheckConditionSatisfied()
		{
			return CheckValid() ? SpectrumTileResult.Pass : SpectrumTileResult.FailEmpty;
		}

		/// <summary>
		/// Unlike the base Reset, this leaves _disabled as it is and always plays the pass tween
		/// forward instead of asking CheckValid.
		/// </summary>
		public override void Reset()
		{
			LightColor = SpectrumColor.None;
			CombinedColor = SpectrumColor.None;
			lights.Clear();
			ApplyColor(SpectrumColor.None.GetColor());
			ToggleTile(true);
		}
		#endregion



	}	
}
