namespace Teltafen.Spectrum
{
	/// <summary>
	/// A score earned on a level of a pack, to be saved if it beats the stored one.
	/// </summary>
	public class MapScoreUpdateRequest
	{
		public MapScoreUpdateRequest(SpectrumPack pack, SpectrumLevel level, int score)
		{
			Pack = pack;
			Level = level;
			Score = score;
		}

		public SpectrumPack Pack { get; private set; }
		public SpectrumLevel Level { get; private set; }
		public int Score { get; private set; }
	}
}
