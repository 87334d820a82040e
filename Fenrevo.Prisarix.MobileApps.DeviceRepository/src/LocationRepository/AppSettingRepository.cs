/*
 * Gives AppSetting entities the generic Entity Framework operations of BaseRepository, whose
 * context is built on the same path, and adds a SqliteHelper on that path for raw SQL. The
 * constructor copies the path both into the base class and into its own Path, which the helper
 * reads when it is first created.
 */
using Android.Util;
using Microsoft.EntityFrameworkCore;
using System;
using Fenrevo.Prisarix.MobileApps.DeviceRepository.LocalDatabase;
using Fenrevo.Prisarix.MobileApps.Dto.Location;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository.LocationRepository
{
    /// <summary>
    /// Repositorio de AppSetting
    /// </summary>
    public class AppSettingRepository : BaseRepository<AppSetting>
    {
        private string _path;
        private SqliteHelper _DataBaseHelper;

        public string Path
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

        public SqliteHelper DataBaseHelper
        {
            get
            {
                // Created once on first access; constructing it creates the database file if it
                // does not exist yet.
                if (_DataBaseHelper == null)
                {
                    _DataBaseHelper = new SqliteHelper(this.Path);
                }
                return _DataBaseHelper;
            }
        }
        /// <summary>
        /// Constructor de clase
        /// </summary>
        /// <param name="dataBaseFilePath">ruta de la base de datos</param>
        public AppSettingRepository(System.String dataBaseFilePath) : base(dataBaseFilePath)
        {
            this.Path = dataBaseFilePath;
        }
    }
}
