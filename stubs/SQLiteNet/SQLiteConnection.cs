// Stand-in for SQLite.Net-PCL's connection (SQLite.Net.SQLiteConnection), handing on to the
// sqlite-net-pcl package's SQLite.SQLiteConnection.
using SQLite.Net.Interop;

namespace SQLite.Net
{
    public class SQLiteConnection : global::SQLite.SQLiteConnection
    {
        /// <summary>
        /// Opens the database file at databasePath, making it if it does not exist.
        /// </summary>
        public SQLiteConnection(ISQLitePlatform platform, string databasePath, bool storeDateTimeAsTicks = true)
            : base(databasePath, storeDateTimeAsTicks)
        {
            Platform = platform;
        }

        public ISQLitePlatform Platform { get; private set; }

        /// <summary>
        /// Takes SQLite.Net's flags (a bare CreateFlags here would name the package's own).
        /// </summary>
        public CreateTableResult CreateTable<T>(Interop.CreateFlags flags)
        {
            return base.CreateTable<T>((global::SQLite.CreateFlags)flags);
        }
    }
}
