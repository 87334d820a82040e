using Fenrevo.Prisarix.MobileApps.DeviceRepository.IO;
using System.Reflection;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository.LocalDatabase
{
    /// <summary>
    /// Clase que ejecuta los helpers de manejo de SQLite
    /// </summary>
    public static class LocalDBHelper
    {
        private static string _path;

        public static string Path
        {
            get
            {
                return _path;
            }

            set
            {
                _path = value;
            }
        }

        private static SqliteHelper _DatabaseHelper;
        /// <summary>
        /// Propiedad que devuelve una instancia del helper de base de datos
        /// </summary>
        private static SqliteHelper DatabaseHelper
        {
            // Each read builds a new SqliteHelper, which also creates the file at Path when it is
            // missing.
            get
            {
                _DatabaseHelper = new SqliteHelper(Path);
                return _DatabaseHelper;
            }
        }

        /// <summary>
        /// Establece la ruta del archivo de la base de datos
        /// </summary>
        public static void SetDataBaseConnectionInfo(string databaseFilePath)
        {
            Path = databaseFilePath;

        }

        /// <summary>
        /// Elimina la base de datos
        /// </summary>
        /// <param name="databaseFilePath">Ruta del archivo</param>
        public static void DropDatabase(string databaseFilePath)
        {
            FileHelper.DeleteFile(databaseFilePath);

        }

        /// <summary>
        /// Ejecuta un Script en la base de datos
        /// </summary>
        /// <param name="scriptFilePath">Ruta del Script</param>
        public static void ExecuteScript(string scriptFilePath)
        {
            string scriptcmd = FileHelper.ReadResourceFileContent(Assembly.GetExecutingAssembly(), scriptFilePath);
            DatabaseHelper.ExecuteNonQuery(scriptcmd);
        }

        /// <summary>
        /// Inddca si una base de datos existe
        /// </summary>
        /// <param name="databasePath">ruta de la base de datos</param>
        /// <returns></returns>
        public static bool DatabaseExit(string databasePath)
        {
            // Blocks on the asynchronous check with Result, so the calling thread waits until it
            // completes.
            return FileHelper.FileExitsAsync(databasePath).Result;
        }

        /// <summary>
        /// Inddca si una base de datos existe
        /// </summary>
        /// <param name="databasePath">ruta de la base de datos</param>
        /// <returns></returns>
        public static bool DatabaseExitInfo(string databasePath)
        {
            return FileHelper.FileExits(databasePath);
        }
    }
}
