using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Database.Sqlite;
using Android.Util;
using Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.DeviceRepository.LocationRepository;
using Fenrevo.Prisarix.MobileApps.DeviceRepository.LocalDatabase;
using Fenrevo.Prisarix.MobileApps.Dto.Location;
using Fenrevo.Prisarix.MobileApps.Utils;

namespace Fenrevo.Prisarix.MobileApps.Services.App_Helper
{
    /// <summary>
    /// Clase que exponer los métodos relacionados a la base
    /// de datos local
    /// </summary>
    public class LocalDBHelper
    {
        /// <summary>
        /// The DDL script name is found by its embedded resource path; renaming or moving the
        /// script breaks database creation.
        /// </summary>
        private static readonly string DDL_DATABASE_FILENAME = "Fenrevo.Prisarix.MobileApps.DeviceRepository.Scripts.Location.DDL.CreateTables.sql";

        /// <summary>
        /// ThreadStatic only applies to static fields; on these instance fields it has no effect,
        /// so each helper keeps one repository per instance.
        /// </summary>
        [ThreadStatic]
        private LocationFrameRepository _LocationFrameRepository;

        [ThreadStatic]
        private ModemModelEventMappingRepository _ModemModelEventMappingRepository;

        [ThreadStatic]
        private PrisarixServiceClient _PrisarixServiceClient;

        public Context SourceActivity { get; set; }

        #region SetConnectionInfo to Database Local

        /// <summary>
        /// Ruta de la base de datos existente para LocationStorage
        /// </summary>
        private string LocationDataBasePath
        {
            // The path is read from shared preferences on each access; no code shown here sets it.
            get => SharedPreferencesHelper.Get(ServicesKeys.LocationDataBasePath, "SessionData");
            set => SharedPreferencesHelper.Add(ServicesKeys.LocationDataBasePath, value, "SessionData");
        }

        #endregion SetConnectionInfo

        #region Repositories

        /// <summary>
        /// Repositorio para base de datos de ubicaciones
        /// </summary>
        public LocationFrameRepository LocationFrameRepository =>
            _LocationFrameRepository ?? (_LocationFrameRepository = new LocationFrameRepository(LocationDataBasePath));

        /// <summary>
        /// Repositorio para base de datos de tipos de eventos por modelo de modem
        /// </summary>
        public ModemModelEventMappingRepository ModemModelEventMappingRepository => _ModemModelEventMappingRepository ??
            (_ModemModelEventMappingRepository = new ModemModelEventMappingRepository(LocationDataBasePath));

        #endregion Repositories

        #region Services

        /// <summary>
        /// Service generador de Instancias que invocan al ws
        /// </summary>
        private PrisarixServiceClient PrisarixServiceClient =>
            _PrisarixServiceClient ?? (_PrisarixServiceClient = new PrisarixServiceClient());

        private string BasePath
        {
            set => SharedPreferencesHelper.Add(SessionKeys.BasePath, value, "SessionData");
        }

        #endregion Services

        #region Constructors

        public LocalDBHelper(Context sourceActivity) =>
            SourceActivity = sourceActivity;

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Inicializa la base de datos local
        /// </summary>
        public string InitializeDataBase()
        {
            var message = string.Empty;
            try
            {
                // The connection info must be set before the existence check and the script, since
                // both use the same path.
                DeviceRepository.LocalDatabase.LocalDBHelper.SetDataBaseConnectionInfo(LocationDataBasePath);
                // The create-tables script runs only when the database does not exist yet, so
                // existing data is kept across starts.
                if (!DeviceRepository.LocalDatabase.LocalDBHelper.DatabaseExitInfo(LocationDataBasePath))
                {
                    DeviceRepository.LocalDatabase.LocalDBHelper.ExecuteScript(DDL_DATABASE_FILENAME);
                }
            }
            catch (SQLiteException exception)
            {
                // Errors are not rethrown; the caller learns of a failure only from a non-empty
                // message, and an empty string means success.
                message = $"{exception.Message} : " +
                            $"{exception.StackTrace}";
                Log.Error("LocationService", $"Error : {message}");
            }
            catch (System.Exception exception)
            {
                message = $"{exception.Message} : " +
                            $"{exception.StackTrace}";
                Log.Error("LocationService", $"Error : {message}");
            }

            return message;
        }

        /// <summary>
        /// Guarda un marco de localización en BD Local
        /// </summary>
        /// <param name="locationFrame">Marco de Localización</param>
        public void SaveLocationFrameLocalDb(LocationFrame locationFrame)
        {
            // Frames with a zero latitude or longitude, or without an IMEI, are dropped silently
            // and never buffered.
            if (locationFrame.Latitude != 0 && locationFrame.Longitude != 0 && !string.IsNullOrWhiteSpace(locationFrame.ModemImei))
            {
                LocationFrameRepository.Create(locationFrame);
                // The whole table is read just to log its size, which costs more as the buffer
                // grows.
                var count = GetAll().Count();

                Log.Info("LocationServiceJob", $"Mensajes en base local = {count}");
            }
        }

        /// <summary>
        /// Obtiene los registros de ubicación de la base local.
        /// </summary>
        /// <returns>Lista de Ubicaciones</returns>
        public IEnumerable<LocationFrame> GetAll()
        {
            return LocationFrameRepository.GetAll();
        }

        /// <summary>
        /// Guarda los códigos de eventos disponibles por modelo
        /// </summary>
        /// <param name="eventCodes">Códigos de eventos estándar</param>
        public void SaveModemModelEventMapping(IEnumerable<ModemModelEventMapping> eventCodes)
        {
            // A null or empty list writes nothing; Count() may enumerate a lazy sequence a second
            // time before ToList.
            if (eventCodes != null && eventCodes.Count() > 0)
            {
                ModemModelEventMappingRepository.Create(eventCodes.ToList());
            }
        }

        /// <summary>
        /// Obtiene un evento por medio de su tipo id
        /// </summary>
        /// <param name="eventCodeId">Id del tipo de evento</param>
        public ModemModelEventMapping GetEventCodeById(int eventCodeId)
            => ModemModelEventMappingRepository.GetAll().Where(e => e.EventTypeId == eventCodeId).FirstOrDefault();

        /// <summary>
        /// Elimina los registros transmitidos de la base de datos local
        /// </summary>
        public string DeleteLocationsFrames()
        {
            var message = string.Empty;
            try
            {
                // The query is lazy, so Delete enumerates GetAll itself; only records marked 1 by
                // the buffer service are removed.
                var sentLocations = LocationFrameRepository.GetAll().Where(l => l.SendServerStatus.Equals(1));
                LocationFrameRepository.Delete(sentLocations);
                // The reloaded list is not used or returned.
                sentLocations = LocationFrameRepository.GetAll();
            }
            catch (SQLiteException exception)
            {
                message = $"{exception.Message} : " +
                            $"{exception.StackTrace}";
                Log.Error("LocationService", $"Error : {message}");
            }
            catch (System.Exception exception)
            {
                message = $"{exception.Message} : " +
                            $"{exception.StackTrace}";
                Log.Error("LocationService", $"Error : {message}");
            }

            return message;
        }

        /// <summary>
        /// Elimina los eventos de la base de datos local
        /// </summary>
        public string DeleteEventTypeByModem()
        {
            var message = string.Empty;
            try
            {
                var eventCodes = ModemModelEventMappingRepository.GetAll();
                // Every mapping is removed for all modem models, not only those of one modem.
                ModemModelEventMappingRepository.Delete(eventCodes);

            }
            catch (SQLiteException exception)
            {
                message = $"{exception.Message} : " +
                            $"{exception.StackTrace}";
                Log.Error("LocationService", $"Error : {message}");
            }
            catch (System.Exception exception)
            {
                message = $"{exception.Message} : " +
                            $"{exception.StackTrace}";
                Log.Error("LocationService", $"Error : {message}");
            }

            return message;
        }

        #endregion Methods
    }
}
