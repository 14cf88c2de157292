/*
 * SQLiteFactory adds nothing to Zenject's Factory<T>; the installer uses it to create
 * SQLiteConnection objects.
 */
using Zenject;
using SQLite;

namespace Teltafen.Spectrum
{
	public class SQLiteFactory<T> : Factory<T>
	{
		
	}

	public class SocialPlatformManagerFactory { }
}
