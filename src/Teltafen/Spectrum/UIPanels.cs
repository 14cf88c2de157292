namespace Teltafen.Spectrum
{
	/// <summary>
	/// Panels of the game, as the controller's CurrentPanel number.
	/// </summary>
	public enum UIPanels
	{
		None = 0,
		Menu = 1,
		Packs = 2,
		Levels = 3,
		Game = 4,
		Results = 5,
		Settings = 6,
		Credits = 7,
		Files = 8
	}
}
