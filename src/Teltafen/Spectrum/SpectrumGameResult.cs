using System;

namespace Teltafen.Spectrum
{
	/// <summary>
	/// Spectrum game result.
	/// </summary>
	public class SpectrumGameResult
	{
		public readonly int Bulbs;
		public readonly SpectrumTileResult Message;

		/// <summary>
		/// Initializes a new instance of the <see cref="Teltafen.Spectrum.SpectrumGameResult"/> class.
		/// </summary>
		/// <param name="bulbs">Bulbs.</param>
		/// <param name="msg">Message.</param>
		public SpectrumGameResult(int bulbs, SpectrumTileResult msg)
		{
			this.Bulbs = bulbs;
			this.Message = msg;
		}

	    public bool Success
	    {
	        get
	        {
	            // Success means at least one bulb was counted. A failed solve always reports 0
	            // bulbs.
	            return this.Bulbs > 0;
	        }
	    }

	    public int Rating { get; set; }

		public override string ToString()
		{
			return String.Format("SpectrumGameResult({0}, {1}, {2})", Rating, Bulbs, Message.ToString());
		}
	}	
}
