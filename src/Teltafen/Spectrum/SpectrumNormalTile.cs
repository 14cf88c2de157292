/*
 * Defines a tile that passes when its combined color is set; its reset also hides its label light
 * before the base reset runs.
 */
namespace Teltafen.Spectrum
{
    public class SpectrumNormalTile : SpectrumTileBase
    {
        public SpectrumNormalTile(SpectrumTileHook hook, SpectrumTileData data) : base(hook, data)
        {
        }

        public override bool CheckValid()
        {
            return CombinedColor != SpectrumColor.None;
        }

        public override void Reset()
        {
            Hook.LabelLight.alpha = 0;
            base.Reset();
        }

        public override SpectrumTileResult CheckConditionSatisfied()
        {
            // Mirrors CheckValid, so the result is Normal if a combined color exists and Failed if
            // it is None.
            return CheckValid() ? SpectrumTileResult.Normal : SpectrumTileResult.Failed;
        }
    }
}
