namespace Teltafen.Spectrum
{
    /// <summary>
    /// Contains constant names for platform management.
    /// </summary>
    public class GameCentreiCloudConstants
    {
        /// <summary>
        /// iCloud key under which the whole save database is stored.
        /// </summary>
        public const string SaveGameName = "com.TeltafenGames.ColouredLights.SaveGame";
    }
}
