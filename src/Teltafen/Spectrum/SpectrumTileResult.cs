namespace Teltafen.Spectrum
{
	/// <summary>
	/// What a tile reports when the board is checked; only Pass counts as satisfied.
	/// </summary>
	public enum SpectrumTileResult
	{
		Pass,
		/// <summary>
		/// A lit normal tile passes as Normal, which is Pass.
		/// </summary>
		Normal = Pass,
		Failed,
		FailEmpty,
		FailRequired,
		InvalidData
	}
}
