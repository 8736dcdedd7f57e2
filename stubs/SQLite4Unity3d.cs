// Stand-in for SQLite4Unity3d, the engine's SQLite binding: a thin layer that hands on to sqlite-net-pcl.
namespace SQLite4Unity3d
{
	[System.Flags]
	public enum SQLiteOpenFlags { ReadOnly = 1, ReadWrite = 2, Create = 4 }

	public class SQLiteConnection : SQLite.SQLiteConnection
	{
		public SQLiteConnection(string databasePath, SQLiteOpenFlags openFlags, bool storeDateTimeAsTicks)
			: base(databasePath, (SQLite.SQLiteOpenFlags)openFlags, storeDateTimeAsTicks) {}
	}
}
