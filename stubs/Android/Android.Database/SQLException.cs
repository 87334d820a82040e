// Stand-in of the Android platform (Android.Database, Android.Database.Sqlite exceptions): not the real Android API.
namespace Android.Database
{
    public class SQLException : Java.Lang.RuntimeException
    {
        public SQLException() { }
        public SQLException(string message) : base(message) { }
    }
}

namespace Android.Database.Sqlite
{
    public class SQLiteException : Android.Database.SQLException
    {
        public SQLiteException() { }
        public SQLiteException(string message) : base(message) { }
    }
}
