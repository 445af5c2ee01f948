using System;
using System.IO;
using SQLite;

namespace tellaLor.Droid.DependencyServices
{
    public class Sqlite_android
    {
        /// <summary>Opens the named database in the app's Personal folder, creating the file if missing.</summary>
        public SQLiteConnection GetAsyncConnection(string dbName)
        {
            return new SQLiteConnection(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), dbName));
        }
    }
}
