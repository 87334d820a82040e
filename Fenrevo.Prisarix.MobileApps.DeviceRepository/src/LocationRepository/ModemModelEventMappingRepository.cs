/*
 * Repository for ModemModelEventMapping entities. It pairs the base class's Entity Framework
 * operations with a SqliteHelper on the same database file for commands run outside the context.
 */
using Android.Util;
using Microsoft.EntityFrameworkCore;
using System;
using Fenrevo.Prisarix.MobileApps.DeviceRepository.LocalDatabase;
using Fenrevo.Prisarix.MobileApps.Dto.Location;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository.LocationRepository
{
    /// <summary>
    /// Repositorio de ModemModelEventMapping
    /// </summary>
    public class ModemModelEventMappingRepository : BaseRepository<ModemModelEventMapping>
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
                // The helper is made on first access from Path and reused afterwards, so a later
                // change to Path does not replace it. Constructing it creates the file when it
                // does not exist.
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
        public ModemModelEventMappingRepository(System.String dataBaseFilePath) : base(dataBaseFilePath)
        {
            // Kept equal to the base path so both access routes use one file.
            this.Path = dataBaseFilePath;
        }
    }
}
