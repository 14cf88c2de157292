/*
 * The player database's file path, startup table sync and per-level star cap.
 */
namespace Teltafen.Spectrum
{
	public interface ISpectrumPlayerDatabaseConstants
	{
		string GetPlayerDBPath();
		bool ShouldSyncTablesOnStartup();
		int GetMaxStarsPerLevel();
	}
}
