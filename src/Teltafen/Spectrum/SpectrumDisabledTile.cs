/*
 * Base for tiles the player cannot light. It switches off the tile's button and offset, and
 * reports itself as never valid yet always passing. It answers a press-down with an error tween
 * and sound, and allows a new error only after TweenError has finished.
 */
using UnityEngine;

namespace Teltafen.Spectrum
{
	public abstract class SpectrumDisabledTile : SpectrumTileBase
	{
		/// <summary>
		/// Starts true so the first press plays an error; it stays false while the error tween
		/// runs.
		/// </summary>
		private bool errorEnded = true;

		public SpectrumDisabledTile(SpectrumTileHook hook, SpectrumTileData data) : base(hook, data)
		{
			Hook.BtnTile.enabled = false;
			Hook.OffsetTile.enabled = false;
			Hook.TweenError.AddOnFinished(ErrorEnded);
		}

		private void ErrorEnded()
		{
			errorEnded = true;
		}

		public void PlayError()
		{
			Hook.TweenError.Reset();
			Hook.TweenError.Play();
			PlayClip(Hook.ClipError);
		}

		#region implemented abstract members of SpectrumTileBase

		public override void InternalOnClickHandler(GameObject go, bool state)
		{
			if(state && errorEnded)
			{
				errorEnded = false;
				PlayError();
			}
		}

		public override void Click(SpectrumColor selected)
		{

		}

		public override bool CheckValid()
		{
			return false;
		}

		public override SpectrumTileResult CheckConditionSatisfied()
		{
			return SpectrumTileResult.Pass;
		}

		public override void Destroy()
		{
			// Unsubscribe before base.Destroy, because that call sets Hook to null.
			Hook.TweenError.RemoveOnFinished(ErrorEnded);
			base.Destroy();
		}
		#endregion

	}
}
