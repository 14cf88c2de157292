namespace Teltafen.Spectrum
{
	/// <summary>
	/// A tile object made ahead of time for the manual level generator's cache.
	/// </summary>
	public class SpectrumCacheTile
	{
		public SpectrumCacheTile(SpectrumTileHook hook)
		{
			Hook = hook;
		}

		public SpectrumTileHook Hook { get; private set; }
	}
}
