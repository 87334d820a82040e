/*
 * Repository for LocationFrame rows. The base class supplies Entity Framework reads and writes
 * through a context on the given path, and this class adds a SqliteHelper on the same file for raw
 * SQL.
 */
using System;
using Fenrevo.Prisarix.MobileApps.DeviceRepository.LocalDatabase;
using Fenrevo.Prisarix.MobileApps.Dto.Location;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository.LocationRepository
{
    /// <summary>
    /// Repositorio de LocationFrame
    /// </summary>
    public class LocationFrameRepository : BaseRepository<LocationFrame>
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
                // Built lazily from Path, which the constructor sets to the same path passed to
                // the base. Creating it makes the database file if it is missing.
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
        public LocationFrameRepository(System.String dataBaseFilePath) : base(dataBaseFilePath)
        {
            this.Path = dataBaseFilePath;
        }
    }
}
