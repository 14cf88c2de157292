// Stand-in for SQLite.Net-PCL's generic platform (SQLite.Net.Platform.Generic): sqlite-net-pcl
// brings its own native SQLite, so the platform carries nothing.
using SQLite.Net.Interop;

namespace SQLite.Net.Platform.Generic
{
    public class SQLitePlatformGeneric : ISQLitePlatform
    {
    }
}
