/*
 * Runs SQL text against the SQLite file named by Path. Each call opens a new connection and
 * disposes it when the call ends, so no connection is kept between calls. The constructor creates
 * the database file when it is missing. The connection string is rebuilt from Path on every call,
 * so a changed Path applies to the next command.
 */
using Mono.Data.Sqlite;
using System;
using System.IO;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository.LocalDatabase
{
    public class SqliteHelper
    {
        private string _Path;

        public string Path
        {
            get
            {
                return _Path;
            }

            set
            {
                _Path = value;
            }
        }

        //SQLite connection string
        private string ConnectionString
        {
            get
            {
                return String.Format("Data Source={0}", Path);
            }
        }

        public SqliteHelper(string path)
        {
            Path = path;
            try
            {
                // Creates an empty file only when none exists, leaving an existing database
                // untouched. Failures are rethrown to the caller.
                if (!File.Exists(Path))
                {
                    SqliteConnection.CreateFile(Path);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //Executes the sql command (insert, update)
        public int ExecuteNonQuery(string sqliteCommand)
        {
            int result = 0;
            using (SqliteConnection dbConnection = new SqliteConnection(ConnectionString))
            {
                dbConnection.Open();
                using (SqliteCommand dbCommand = dbConnection.CreateCommand())
                {
                    dbCommand.CommandText = sqliteCommand;
                    // Returns the affected-row count the provider reports for the statement.
                    result = dbCommand.ExecuteNonQuery();
                }
            }
            return result;
        }

        //Execute a scalar query and return the result
        public int ExecuteScalar(string sqliteCommand)
        {
            int result = 0;
            using (SqliteConnection dbConnection = new SqliteConnection(ConnectionString))
            {
                dbConnection.Open();
                using (SqliteCommand dbCommand = dbConnection.CreateCommand())
                {
                    dbCommand.CommandText = sqliteCommand;
                    object data = dbCommand.ExecuteScalar();
                    // A NULL result, such as SUM over no rows, and a null from a query that
                    // returns no row both give 0. Other values go through Convert.ToInt32, so a
                    // non-numeric or too large value throws.
                    if (data != null && data != DBNull.Value)
                    {
                        result = Convert.ToInt32(data);
                    }
                }
            }
            return result;
        }

        //Execute a select query
        public System.Data.DataTable GetData(string cmdText)
        {
            System.Data.DataTable dt = null;
            try
            {
                using (SqliteConnection dbConnection = new SqliteConnection(ConnectionString))
                {
                    dbConnection.Open();
                    using (SqliteCommand dbCommand = dbConnection.CreateCommand())
                    {
                        dbCommand.CommandText = cmdText;
                        SqliteDataReader rdr = dbCommand.ExecuteReader();
                        if (rdr != null)
                        {
                            // The reader is copied into a DataTable before the connection is
                            // disposed, so callers get rows that no longer need the connection.
                            // The table is null only if no reader was returned.
                            dt = new System.Data.DataTable();
                            dt.Load(rdr);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }

    }
}
