// Stand-in for Google Play Games' PlayGamesClientConfiguration and its Builder.
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        private PlayGamesClientConfiguration(bool savedGamesEnabled)
        {
            SavedGamesEnabled = savedGamesEnabled;
        }

        internal bool SavedGamesEnabled { get; private set; }

        public class Builder
        {
            private bool _savedGamesEnabled;

            public Builder EnableSavedGames()
            {
                _savedGamesEnabled = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration(_savedGamesEnabled);
            }
        }
    }

    /// <summary>
    /// Only ReadCacheOrNetwork exists here; the library's DataSource also has ReadNetworkOnly.
    /// </summary>
    public enum DataSource
    {
        ReadCacheOrNetwork
    }
}
