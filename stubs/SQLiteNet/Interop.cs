// Stand-in for SQLite.Net-PCL's interop types (SQLite.Net.Interop): the platform contract and the
// table creation flags, valued as sqlite-net-pcl's SQLite.CreateFlags.
namespace SQLite.Net.Interop
{
    public interface ISQLitePlatform
    {
    }

    public enum CreateFlags
    {
        None = 0
    }
}
