// Stand-in of the app's back end: its SQLite store (Mono.Data.Sqlite). A new data folder is seeded
// from seed.sql beside the program; everything the app sends stays there for sqlite3 to read.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using Mono.Data.Sqlite;

namespace Backend
{
    public sealed class Store
    {
        public const string DateFormat = "yyyy-MM-ddTHH:mm:ss";

        public string FilePath { get; }

        public Store(string folder)
        {
            Directory.CreateDirectory(folder);
            FilePath = Path.Combine(Path.GetFullPath(folder), "backend.db");
            if (!File.Exists(FilePath))
            {
                string seed = Path.Combine(Path.GetDirectoryName(new Uri(typeof(Store).Assembly.CodeBase).LocalPath), "seed.sql");
                Execute(File.ReadAllText(seed));
            }
        }

        public static string Date(DateTime value) => value.ToString(DateFormat, CultureInfo.InvariantCulture);

        public static DateTime? ParseDate(object value) =>
            value is string text && text.Length > 0 ? DateTime.Parse(text, CultureInfo.InvariantCulture) : (DateTime?)null;

        public List<T> Query<T>(string sql, Func<IDataRecord, T> map, params object[] args)
        {
            var rows = new List<T>();
            using (var connection = Open())
            using (var command = Command(connection, sql, args))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read()) rows.Add(map(reader));
            }
            return rows;
        }

        public object Scalar(string sql, params object[] args)
        {
            using (var connection = Open())
            using (var command = Command(connection, sql, args))
            {
                object value = command.ExecuteScalar();
                return value is DBNull ? null : value;
            }
        }

        public int Execute(string sql, params object[] args)
        {
            using (var connection = Open())
            using (var command = Command(connection, sql, args))
            {
                return command.ExecuteNonQuery();
            }
        }

        SqliteConnection Open()
        {
            var connection = new SqliteConnection("Data Source=" + FilePath);
            connection.Open();
            return connection;
        }

        /// <summary>The arguments are bound in order as @p0, @p1, ...</summary>
        static SqliteCommand Command(SqliteConnection connection, string sql, object[] args)
        {
            var command = new SqliteCommand(sql, connection);
            for (int i = 0; i < args.Length; i++)
            {
                command.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
            }
            return command;
        }
    }
}
