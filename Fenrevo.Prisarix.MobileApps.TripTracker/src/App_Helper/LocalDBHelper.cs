namespace Fenrevo.Prisarix.MobileApps.TripTracker.App_Helper
{
    #region Namespaces
    using Android.Content;
    using Android.Content.Res;
    using Android.Net;
    using Android.Runtime;
    using Android.Util;
    using AndroidX.AppCompat.App;
    using Mono.Data.Sqlite;
    using global::Newtonsoft.Json;
    using Fenrevo.Prisarix.MobileApps.AppFacade;
    using Fenrevo.Prisarix.MobileApps.Dto;
    using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
    using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
    using Fenrevo.Prisarix.MobileApps.DeviceRepository;
    using Fenrevo.Prisarix.MobileApps.DeviceRepository.IO;
    using Fenrevo.Prisarix.MobileApps.DeviceRepository.LocalDatabase;
    using Fenrevo.Prisarix.MobileApps.Utils;
    using Resource = Fenrevo.Prisarix.MobileApps.TripTracker.Resource;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Net;
    using System.Threading.Tasks;
    #endregion Namespaces

    /// <summary>
    /// Class LocalDBHelper.
    /// </summary>
    public class LocalDBHelper
    {
        #region Constants

        /// <summary>
        /// The DDL database filename
        /// </summary>
        private static readonly string DDL_DATABASE_FILENAME = @"Fenrevo.Prisarix.MobileApps.DeviceRepository.Scripts.TripTracker.DDL.CreateTables.sql";

        /// <summary>
        /// The DML bulk data filename
        /// </summary>
        private static readonly string DML_BULKDATA_FILENAME = @"Fenrevo.Prisarix.MobileApps.DeviceRepository.Scripts.TripTracker.DML.BulkData.sql";

        /// <summary>
        /// The field data type list
        /// </summary>
        private const int FIELD_DATATYPE_LIST = 9;

        /// <summary>
        /// The latest update date text
        /// </summary>
        private readonly string LATEST_UPDATE_DATE_TEXT = "LatestUpdateDate";

        /// <summary>
        /// The session date format
        /// </summary>
        private readonly string SESSION_DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";

        #endregion Constants

        #region Properties
        /// <summary>
        /// The environment repository
        /// </summary>
        [ThreadStatic]
        private EnvironmentRepository _EnvironmentRepository;

        /// <summary>
        /// The even type repository
        /// </summary>
        [ThreadStatic]
        private EvenTypeRepository _EvenTypeRepository;

        /// <summary>
        /// The user forms repository
        /// </summary>
        [ThreadStatic]
        private UserFormsRepository _UserFormsRepository;

        /// <summary>
        /// The data form field repository
        /// </summary>
        [ThreadStatic]
        private DataFormFieldRepository _DataFormFieldRepository;

        /// <summary>
        /// The trip information repository
        /// </summary>
        [ThreadStatic]
        private TripInfoRepository _TripInfoRepository;

        /// <summary>
        /// The trip news repository
        /// </summary>
        [ThreadStatic]
        private TripNewsRepository _TripNewsRepository;

        /// <summary>
        /// The form data repository
        /// </summary>
        [ThreadStatic]
        private FormDataRepository _FormDataRepository;

        /// <summary>
        /// The application settings repository
        /// </summary>
        [ThreadStatic]
        private AppSettingsRepository _AppSettingsRepository;

        /// <summary>
        /// The logistic event type repository
        /// </summary>
        [ThreadStatic]
        private LogisticEventTypeRepository _LogisticEventTypeRepository;

        /// <summary>
        /// The data form field list item repository
        /// </summary>
        [ThreadStatic]
        private DataFormFieldListItemRepository _DataFormFieldListItemRepository;

        /// <summary>
        /// The naviservice client
        /// </summary>
        [ThreadStatic]
        private PrisarixServiceClient _PrisarixServiceClient;

        /// <summary>
        /// Gets or sets the activity error.
        /// </summary>
        /// <value>The activity error.</value>
        public string ActivityError { get; set; }

        /// <summary>
        /// Gets or sets the source activity.
        /// </summary>
        /// <value>The source activity.</value>
        public AppCompatActivity SourceActivity { get; set; }

        /// <summary>
        /// Gets the user token.
        /// </summary>
        /// <value>The user token.</value>
        public string UserToken => SharedPreferencesHelper.Get(SessionKeys.UserToken, "SessionData");

        /// <summary>
        /// Gets the name of the user.
        /// </summary>
        /// <value>The name of the user.</value>
        public string UserName => SharedPreferencesHelper.Get(SessionKeys.UserName, "SessionData");

        /// <summary>
        /// Gets the base path.
        /// </summary>
        /// <value>The base path.</value>
        public string BasePath => SharedPreferencesHelper.Get(SessionKeys.BasePath, "SessionData");

        /// <summary>
        /// Gets or sets the database path.
        /// </summary>
        /// <value>The database path.</value>
        private string DatabasePath
        {
            get
            {
                // The path lives in the "SessionData" preferences, so every repository and context
                // below opens whatever path was last stored there.
                return SharedPreferencesHelper.Get(SessionKeys.DatabasePath, "SessionData");
            }
            set
            {
                SharedPreferencesHelper.Add(SessionKeys.DatabasePath, value, "SessionData");
            }
        }

        /// <summary>
        /// Gets the environment repository.
        /// </summary>
        /// <value>The environment repository.</value>
        public EnvironmentRepository EnvironmentRepository
        {
            get
            {
                if (_EnvironmentRepository == null)
                {
                    // Each repository is built once per helper instance with the database path
                    // read at first use; a later change to the stored path does not reach an
                    // already created repository.
                    _EnvironmentRepository = new EnvironmentRepository(DatabasePath);
                }
                return _EnvironmentRepository;
            }
        }

        /// <summary>
        /// Gets the even type repository.
        /// </summary>
        /// <value>The even type repository.</value>
        public EvenTypeRepository EvenTypeRepository
        {
            get
            {
                if (_EvenTypeRepository == null)
                {
                    _EvenTypeRepository = new EvenTypeRepository(DatabasePath);
                }
                return _EvenTypeRepository;
            }
        }

        /// <summary>
        /// Gets the user forms repository.
        /// </summary>
        /// <value>The user forms repository.</value>
        public UserFormsRepository UserFormsRepository
        {
            get
            {
                if (_UserFormsRepository == null)
                {
                    _UserFormsRepository = new UserFormsRepository(DatabasePath);
                }
                return _UserFormsRepository;
            }
        }

        /// <summary>
        /// Gets the data form field repository.
        /// </summary>
        /// <value>The data form field repository.</value>
        public DataFormFieldRepository DataFormFieldRepository
        {
            get
            {
                if (_DataFormFieldRepository == null)
                {
                    _DataFormFieldRepository = new DataFormFieldRepository(DatabasePath);
                }
                return _DataFormFieldRepository;
            }
        }

        /// <summary>
        /// Gets the trip information repository.
        /// </summary>
        /// <value>The trip information repository.</value>
        public TripInfoRepository TripInfoRepository
        {
            get
            {
                if (_TripInfoRepository == null)
                {
                    _TripInfoRepository = new TripInfoRepository(DatabasePath);
                }
                return _TripInfoRepository;
            }
        }

        /// <summary>
        /// Gets the trip news repository.
        /// </summary>
        /// <value>The trip news repository.</value>
        public TripNewsRepository TripNewsRepository
        {
            get
            {
                if (_TripNewsRepository == null)
                {
                    _TripNewsRepository = new TripNewsRepository(DatabasePath);
                }
                return _TripNewsRepository;
            }
        }

        /// <summary>
        /// Gets the form data repository.
        /// </summary>
        /// <value>The form data repository.</value>
        public FormDataRepository FormDataRepository
        {
            get
            {
                if (_FormDataRepository == null)
                {
                    _FormDataRepository = new FormDataRepository(DatabasePath);
                }
                return _FormDataRepository;
            }
        }

        /// <summary>
        /// Gets the application settings repository.
        /// </summary>
        /// <value>The application settings repository.</value>
        public AppSettingsRepository AppSettingsRepository
        {
            get
            {
                if (_AppSettingsRepository == null)
                {
                    _AppSettingsRepository = new AppSettingsRepository(DatabasePath);
                }
                return _AppSettingsRepository;
            }
        }

        /// <summary>
        /// Gets the logistic event type repository.
        /// </summary>
        /// <value>The logistic event type repository.</value>
        public LogisticEventTypeRepository LogisticEventTypeRepository
        {
            get
            {
                if (_LogisticEventTypeRepository == null)
                {
                    _LogisticEventTypeRepository = new LogisticEventTypeRepository(DatabasePath);
                }
                return _LogisticEventTypeRepository;
            }
        }

        /// <summary>
        /// Gets the data form field list item repository.
        /// </summary>
        /// <value>The data form field list item repository.</value>
        public DataFormFieldListItemRepository DataFormFieldListItemRepository
        {
            get
            {
                if (_DataFormFieldListItemRepository == null)
                {
                    _DataFormFieldListItemRepository = new DataFormFieldListItemRepository(DatabasePath);
                }
                return _DataFormFieldListItemRepository;
            }
        }

        /// <summary>
        /// Gets the naviservice client.
        /// </summary>
        /// <value>The naviservice client.</value>
        private PrisarixServiceClient PrisarixServiceClient
        {
            get
            {
                if (_PrisarixServiceClient == null)
                {
                    // One service client is created lazily and shared by every call on this helper
                    // instance.
                    _PrisarixServiceClient = new PrisarixServiceClient();
                }
                return _PrisarixServiceClient;
            }
        }

        /// <summary>
        /// Gets or sets the environment variables.
        /// </summary>
        /// <value>The environment variables.</value>
        private List<EnvironmentVariable> EnvironmentVariables { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalDBHelper"/> class.
        /// </summary>
        /// <param name="sourceActivity">The source activity.</param>
        public LocalDBHelper(AppCompatActivity sourceActivity)
        {
            // The activity is kept to read string resources and system services; methods that
            // report errors or check the network need it to be non-null.
            SourceActivity = sourceActivity;
        }

        /// <summary>
        /// Updates the driver information asynchronous.
        /// </summary>
        /// <returns>Task&lt;System.String&gt;.</returns>
        public async Task<string> UpdateDriverInfoAsync()
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            string errorResult = string.Empty;

            // Reading Result blocks the calling thread until the driver request completes, even
            // though the method is declared async.
            AppFacade.PrisarixTripProxy.viewDriver driverInfo = PrisarixServiceClient.GetDriverInfoAsync().Result;
            if (driverInfo != null)
            {
                // The driver id is stored as text; GetTripsByUserNameAsync converts it back to an
                // integer, so this must run before trips are loaded.
                SharedPreferencesHelper.Add(SessionKeys.DriverId, $"{driverInfo.contactId}", "SessionData");
                SharedPreferencesHelper.Add(SessionKeys.DriverName, driverInfo.firstName + " " + driverInfo.lastName, "SessionData");
                // A missing identification is stored as an empty string rather than null.
                SharedPreferencesHelper.Add(SessionKeys.DriverDocument, driverInfo.identification ?? "", "SessionData");
            }

            stopWatch.Stop();
            double tiempo = stopWatch.Elapsed.TotalSeconds;
            Log.Debug("Parallel", $"UpdateDriverInfoAsync TimeElapsed : {tiempo}");

            // Always returns an empty string; failures surface as exceptions, not through this
            // result.
            return errorResult;
        }

        /// <summary>
        /// Gets the application settings asynchronous.
        /// </summary>
        public async Task GetAppSettingsAsync()
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            var appSettings = await PrisarixServiceClient.GetAppSettingsAsync();

            // An empty response leaves the stored settings as they are, so a failed or empty fetch
            // does not wipe them.
            if (appSettings.Any())
            {
                AppSettingsRepository.Create(appSettings.ToList());
            }

            stopWatch.Stop();
            double tiempo = stopWatch.Elapsed.TotalSeconds;
            Log.Debug("Parallel", $"GetAppSettingsAsync TimeElapsed : {tiempo}");
        }

        /// <summary>
        /// Gets the logistic event type asynchronous.
        /// </summary>
        public async Task GetLogisticEventTypeAsync()
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            // Runs only when the stored "LogisticsEventsEnabled" setting parses to 1; a missing
            // setting throws from GetLocalAppSettingValue, so settings must already be loaded.
            if (Convert.ToInt32(GetLocalAppSettingValue("LogisticsEventsEnabled")).Equals(1))
            {
                var logisticEventTypes = await PrisarixServiceClient.GetLogisticEventTypeAsync();

                if (logisticEventTypes.Any())
                {
                    LogisticEventTypeRepository.Create(logisticEventTypes.ToList());
                }
            }
            stopWatch.Stop();
            double tiempo = stopWatch.Elapsed.TotalSeconds;
            Log.Debug("Parallel", $"GetLogisticEventTypeAsync TimeElapsed : {tiempo}");
        }

        /// <summary>
        /// Gets the user forms permissions asynchronous.
        /// </summary>
        public async Task GetUserFormsPermissionsAsync()
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            var usersPermissions = await PrisarixServiceClient.GetUserFormsAsync();

            if (usersPermissions.Any())
            {
                // Forms are stored before their fields are fetched; each form's fields are then
                // loaded one form at a time, in the order returned.
                UserFormsRepository.Create(usersPermissions.ToList());

                foreach (var formControl in usersPermissions)
                {
                    await GetDataFormFieldsAsync(formControl.FormId);
                }
            }
            stopWatch.Stop();
            double tiempo = stopWatch.Elapsed.TotalSeconds;
            Log.Debug("Parallel", $"GetUserFormsPermissionsAsync TimeElapsed : {tiempo}");
        }

        /// <summary>
        /// Gets the local application setting value.
        /// </summary>
        /// <param name="appSettingName">Name of the application setting.</param>
        /// <returns>System.String.</returns>
        public string GetLocalAppSettingValue(string appSettingName)
        {
            var appSettingValue = string.Empty;
            try
            {
                using (var context = new PrisarixMobileContext(DatabasePath))
                {
                    // FirstOrDefault followed by SettingValue throws a NullReferenceException when
                    // no setting has this name, so callers get an exception, not an empty value,
                    // for an unknown name.
                    appSettingValue = AppSettingsRepository
                                            .Search(x => x.SettingName.Equals(appSettingName), context)
                                            .FirstOrDefault()
                                            .SettingValue;
                }
            }
            catch (Exception ex)
            {
                // Rethrowing with "throw ex" resets the stack trace to this method.
                throw ex;
            }
            return appSettingValue;
        }

        /// <summary>
        /// Sets the local application setting value.
        /// </summary>
        /// <param name="appSettingName">Name of the application setting.</param>
        /// <param name="value">The value.</param>
        public void SetLocalAppSettingValue(string appSettingName, string value)
        {
            using (var context = new PrisarixMobileContext(DatabasePath))
            {
                // The setting must already exist; setting a name with no stored row throws a
                // NullReferenceException before any update.
                var setting = AppSettingsRepository
                    .Search(x => x.SettingName.Equals(appSettingName), context)
                    .FirstOrDefault();
                setting.SettingValue = value;
                AppSettingsRepository.Update(setting);
            }
        }

        /// <summary>
        /// Gets the trips by user name asynchronous.
        /// </summary>
        /// <returns>Task&lt;System.String&gt;.</returns>
        public async Task<string> GetTripsByUserNameAsync()
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            string errorResult = string.Empty;

            // Requires a numeric driver id in preferences, which UpdateDriverInfoAsync stores; an
            // empty value makes Convert.ToInt32 throw a FormatException.
            var driverId = Convert.ToInt32(SharedPreferencesHelper.Get(SessionKeys.DriverId, "SessionData"));
            int backDaysQuantity = Convert.ToInt32(GetLocalAppSettingValue("DriverTripsBackDaysQuantity"));
            int nextDaysQuantity = Convert.ToInt32(GetLocalAppSettingValue("DriverTripsNextDaysQuantity"));

            // The window is centred on local now: with back 7 and next 3 days, a call at noon on
            // the 10th asks for the 3rd noon through the 13th noon.
            DateTime initialDate = DateTime.Now.AddDays(-backDaysQuantity);
            DateTime finalDate = DateTime.Now.AddDays(nextDaysQuantity);

            try
            {
                // Blocking on Result wraps service failures in an AggregateException, which is
                // what the catch below expects.
                var tripInfoListResult = PrisarixServiceClient.GetTripsAsync(initialDate, finalDate).Result;

                if (tripInfoListResult.Any())
                {
                    TripInfoRepository.CreateWithScales(tripInfoListResult);
                }
                else
                {
                    // An empty trip list also clears stored trips and their scales, so the device
                    // never keeps trips the service no longer returns.
                    TripInfoRepository.ClearWhitScales();
                    errorResult = SourceActivity.GetString(Resource.String.activity_load_tripinfo_error);
                }
            }
            catch (AggregateException ae)
            {
                // When several inner exceptions occur, the message of the last one wins; a SOAP
                // error overrides a web error on the same exception because it is checked second.
                foreach (var e in ae.Flatten().InnerExceptions)
                {
                    errorResult = e.Message;
                    if (e is WebException)
                    {
                        errorResult = SourceActivity.GetString(Resource.String.webexception_default_error);
                    }
                    if (e is System.Web.Services.Protocols.SoapException)
                    {
                        errorResult = SourceActivity.GetString(Resource.String.activity_load_tripinfo_service_error);
                    }
                }
            }

            stopWatch.Stop();
            double tiempo = stopWatch.Elapsed.TotalSeconds;
            Log.Debug("Parallel", $"GetTripsByUserNameAsync TimeElapsed : {tiempo}");
            return errorResult;
        }

        /// <summary>
        /// Gets the trip newness by user name asynchronous.
        /// </summary>
        /// <returns>Task&lt;System.String&gt;.</returns>
        public async Task<string> GetTripNewnessByUserNameAsync()
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            string errorResult = string.Empty;

            // Icons are saved under BasePath, so the folder must exist before downloads start.
            if (!System.IO.Directory.Exists(BasePath))
                System.IO.Directory.CreateDirectory(BasePath);

            var eventTypeListResult = (await PrisarixServiceClient.GetNewsTripEventTypesAsync()).ToList();

            if (eventTypeListResult.Any())
            {

                var envMobileResourcesPath = GetLocalAppSettingValue("BlobRootPathTemplate");
                var envStorageAccountName = GetLocalAppSettingValue("SharedStorageAccountName");

                // BlobRootPathTemplate is a format string whose {0} placeholder receives the
                // storage account name.
                var azureStoragePath = string.Format(envMobileResourcesPath, envStorageAccountName);

                // Event types are replaced wholesale only when the service returned at least one,
                // so an empty response keeps the old list.
                EvenTypeRepository.Clear();
                foreach (var item in eventTypeListResult)
                {
                    EvenTypeRepository.Create(item);
                }

                // ForEach with an async lambda does not await the downloads; they continue after
                // this method returns and their failures are not observed here.
                eventTypeListResult.ForEach(async X =>
                {
                    await FileHelper.TryDownloadAsync($"{azureStoragePath}/{SourceActivity.GetString(Resource.String.icon_images_virtual_directory)}/{X.IconName}", System.IO.Path.Combine(BasePath, X.IconName));
                });
                    
            }

            stopWatch.Stop();
            double tiempo = stopWatch.Elapsed.TotalSeconds;
            Log.Debug("Parallel", $" GetTripNewnessByUserNameAsync TimeElapsed : {tiempo}");

            return errorResult;
        }

        /// <summary>
        /// Purges the old application data.
        /// </summary>
        public void PurgeOldApplicationData()
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            var connectivityManager = SourceActivity.GetSystemService(Android.Content.Context.ConnectivityService) as ConnectivityManager;
            var isAvailableNetwork = AndroidHelper.IsAvailableNetwork(connectivityManager);

            // Expiration is in hours; with 48, a record saved 48 or more hours before now is
            // deleted.
            int oldDataExpiration = Convert.ToInt32(GetLocalAppSettingValue("TripTrackerOldDataExpirationHours"));

            // The two purge tasks run on the thread pool and are not awaited, so the method
            // returns, and logs its elapsed time, before deletion finishes.
            Task task1 = Task.Run(() =>
            {
                using (var context = new PrisarixMobileContext(DatabasePath))
                {
                    // DateTime.Now is compared with SaveDate, so SaveDate is treated as local time
                    // here.
                    var formsDataOld = FormDataRepository.Search(x => (DateTime.Now - x.SaveDate).TotalHours >= Convert.ToDouble(oldDataExpiration), context).ToList();
                    if (formsDataOld.Any())
                    {
                        foreach (var mfdata in formsDataOld)
                        {
                            FormDataRepository.Delete(mfdata);
                        }
                    }
                }
            });

            Task task2 = Task.Run(() =>
            {
                using (var context = new PrisarixMobileContext(DatabasePath))
                {
                    var newsTripOld = TripNewsRepository.Search(x => (DateTime.Now - x.SaveDate).TotalHours >= Convert.ToDouble(oldDataExpiration), context).ToList();
                    if (newsTripOld.Any())
                    {
                        foreach (var tripnew in newsTripOld)
                        {
                            TripNewsRepository.Delete(tripnew);
                        }
                    }
                }
            });

            // Cached event types and downloaded icons are dropped only when a network is
            // available, so they can be fetched again right away; the drop ends before the method
            // returns, so it cannot clear the event types that the reload is storing.
            if (isAvailableNetwork)
            {
                Task task3 = Task.Run(() =>
                {
                    EvenTypeRepository.Clear();

                    var baseDir = new Java.IO.File(BasePath);
                    AndroidHelper.DeleteContentDir(baseDir);
                });
                task3.Wait();
            }

            stopWatch.Stop();
            double tiempo = stopWatch.Elapsed.TotalSeconds;
            Log.Debug("Parallel", $"PurgeOldApplicationData TimeElapsed : {tiempo}");
        }

        /// <summary>
        /// Clears the user data.
        /// </summary>
        public void ClearUserData()
        {
            // Event types are cleared twice; app settings, form fields and list items are kept.
            FormDataRepository.Clear();
            EvenTypeRepository.Clear();
            TripInfoRepository.Clear();
            TripNewsRepository.Clear();
            EnvironmentRepository.Clear();
            EvenTypeRepository.Clear();
            LogisticEventTypeRepository.Clear();
            UserFormsRepository.Clear();
        }

        /// <summary>
        /// Initializes the data base.
        /// </summary>
        /// <param name="errorResult">The error result.</param>
        public void InitializeDataBase(out string errorResult)
        {
            errorResult = string.Empty;
            try
            {
                // Connection info must be set before the existence check and scripts, which rely
                // on it.
                global::Fenrevo.Prisarix.MobileApps.DeviceRepository.LocalDatabase.LocalDBHelper.SetDataBaseConnectionInfo(DatabasePath);
                if (!global::Fenrevo.Prisarix.MobileApps.DeviceRepository.LocalDatabase.LocalDBHelper.DatabaseExit(DatabasePath))
                {
                    // The table script runs before the bulk data script, which inserts into those
                    // tables; both run only for a new database.
                    global::Fenrevo.Prisarix.MobileApps.DeviceRepository.LocalDatabase.LocalDBHelper.ExecuteScript(DDL_DATABASE_FILENAME);
                    global::Fenrevo.Prisarix.MobileApps.DeviceRepository.LocalDatabase.LocalDBHelper.ExecuteScript(DML_BULKDATA_FILENAME);
                }
            }
            catch (SqliteException)
            {
                // Any SQLite error here is reported as an existing database, whatever its real
                // cause.
                errorResult = "Base de datos existente.";
            }
            catch (Exception ex)
            {
                errorResult = ex.Message;
            }
        }

        /// <summary>
        /// Gets the latest update date.
        /// </summary>
        /// <returns>Nullable&lt;DateTime&gt;.</returns>
        public DateTime? GetLatestUpdateDate()
        {
            DateTime? latestUpdate = null;

            using (var context = new PrisarixMobileContext(DatabasePath))
            {
                var environment = EnvironmentRepository.Search(x => x.VariableKey == LATEST_UPDATE_DATE_TEXT, context).FirstOrDefault();

                if (environment != null)
                {
                    var LatestUpdateDateStr = environment.VariableValue;
                    // Only values in exactly "yyyy-MM-dd HH:mm:ss" with invariant culture parse;
                    // anything else yields null, as does a missing row.
                    if (!string.IsNullOrEmpty(LatestUpdateDateStr) &&
                         DateTime.TryParseExact(LatestUpdateDateStr, SESSION_DATE_FORMAT, CultureInfo.InvariantCulture,
                        DateTimeStyles.None, out DateTime dateResult))
                    {
                        latestUpdate = dateResult;
                    }
                }

                return latestUpdate;
            }
        }

        /// <summary>
        /// Musts the update.
        /// </summary>
        /// <param name="latestUpdateDate">The latest update date.</param>
        /// <returns><c>true</c> if the refresh timespan has elapsed, <c>false</c> otherwise.</returns>
        public bool MustUpdate(DateTime? latestUpdateDate)
        {
            bool mustUpdate = false;

            DateTime now = DateTime.UtcNow;
            // A null date compares false, so it never forces an update; neither does a date in the
            // future.
            if (latestUpdateDate <= now)
            {
                // The refresh window is in hours; with 12, a last update at 08:00 UTC is due again
                // from 20:00 UTC.
                double refreshTimespanHours = Convert.ToDouble(GetLocalAppSettingValue("TripTrackerRefreshTimespanHours"));

                // The saved date is written from UtcNow, so it is compared against UTC now.
                mustUpdate = (now - latestUpdateDate.Value).TotalHours >= refreshTimespanHours;
            }

            return mustUpdate;
        }

        /// <summary>
        /// Saves the latest update date.
        /// </summary>
        public void SaveLatestUpdateDate()
        {
            using (var context = new PrisarixMobileContext(DatabasePath))
            {
                var environment = EnvironmentRepository.Search(x => x.VariableKey == LATEST_UPDATE_DATE_TEXT, context).FirstOrDefault();

                if (environment != null)
                {
                    // Stored as UTC in the same exact format GetLatestUpdateDate parses.
                    environment.VariableValue = DateTime.UtcNow.ToString(SESSION_DATE_FORMAT, CultureInfo.InvariantCulture);
                    EnvironmentRepository.Update(environment);
                }
                else
                {
                    // The first save creates the single "LatestUpdateDate" row; later saves update
                    // it.
                    EnvironmentVariable variableEnvironment = new EnvironmentVariable
                    {
                        VariableKey = LATEST_UPDATE_DATE_TEXT,
                        VariableValue = DateTime.UtcNow.ToString(SESSION_DATE_FORMAT, CultureInfo.InvariantCulture)
                    };

                    EnvironmentRepository.Create(variableEnvironment);
                }
            }
        }

        /// <summary>
        /// Gets the data form fields asynchronous.
        /// </summary>
        /// <param name="formId">The form identifier.</param>
        public async Task GetDataFormFieldsAsync(int formId)
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            var dataFormsField = await PrisarixServiceClient.GetDataFormFieldsAsync(formId);
            if (dataFormsField.Any())
            {
                DataFormFieldRepository.Create(dataFormsField.ToList());

                //Verifica que el campo sea de tipo lista y consulta la informacion de su lista de valores.
                Parallel.ForEach(dataFormsField.Where(x => x.DataTypeId.Equals(FIELD_DATATYPE_LIST)), ce =>
                {
                    // Each call runs synchronously on a pool thread and writes through the shared
                    // list item repository.
                    GetFormFieldDataSource(ce.FormId, ce.FieldName, ce.FieldId);
                });
            }
            stopWatch.Stop();
            double tiempo = stopWatch.Elapsed.TotalSeconds;
            Log.Debug("Parallel", $"GetDataFormFieldsAsync formId : {formId}");
        }

        /// <summary>
        /// Gets the form field data source.
        /// </summary>
        /// <param name="formId">The form identifier.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="fieldId">The field identifier.</param>
        public void GetFormFieldDataSource(int formId, string fieldName, int fieldId)
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            // Each returned value becomes a list item tagged with the field id, so list items are
            // keyed by field, not by form.
            List<DataFormFieldListItem> dataFormFieldListItem = PrisarixServiceClient.GetFormFieldDataSource(fieldName, formId).Select(i => new DataFormFieldListItem(fieldId, i)).ToList();

            DataFormFieldListItemRepository.Create(dataFormFieldListItem);

            stopWatch.Stop();
            double tiempo = stopWatch.Elapsed.TotalSeconds;
            Log.Debug("Parallel", $"GetFormFieldDataSource FieldId : {fieldId} TimeElapsed : {tiempo}");
        }

        /// <summary>
        /// Gets the form status driver asynchronous.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="userToken">The user token.</param>
        /// <param name="applicationId">The application identifier.</param>
        /// <returns>Task.</returns>
        public Task GetFormStatusDriverAsync(string userName, string userToken, int applicationId)
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            // The stored form data is read and ordered but not used afterwards.
            var formData = FormDataRepository.GetAll().OrderBy(x => x.RowKey).ToList();

            //Reset de los datos de actividad activa.
            dynamic driverActivityStatus = null;
            // Active work status and comment are reset first, so a response that does not match
            // the user leaves both empty.
            SharedPreferencesHelper.Add(SessionKeys.ActiveWork, "", "SessionData");
            SharedPreferencesHelper.Add(SessionKeys.ActiveWorkComment, "", "SessionData");

            driverActivityStatus = JsonConvert.DeserializeObject(PrisarixServiceClient.GetFormStatusDriverAsync(userName, userToken, applicationId));
            // The status JSON must hold ActionType, Identification and Comment; a missing
            // ActionType makes ToLower throw.
            string actionTypeInfoResult = JsonConvert.DeserializeObject(JsonConvert.SerializeObject(driverActivityStatus["ActionType"]));

            var idFormControl = JsonConvert.DeserializeObject(JsonConvert.SerializeObject(driverActivityStatus["Identification"]));
            dynamic commentResult = JsonConvert.DeserializeObject(JsonConvert.SerializeObject(driverActivityStatus["Comment"]));

            // The status is stored only when the returned identification equals the given user
            // name.
            if (actionTypeInfoResult.ToLower() == "true" && idFormControl == userName)
            {
                SharedPreferencesHelper.Add(SessionKeys.ActiveWork, "true", "SessionData");
                // The comment is written without the "SessionData" name, unlike the active work
                // flag.
                SharedPreferencesHelper.Add(SessionKeys.ActiveWorkComment, commentResult);
            }
            else if (actionTypeInfoResult.ToLower() == "false" && idFormControl == userName)
            {
                SharedPreferencesHelper.Add(SessionKeys.ActiveWork, "false", "SessionData");
                SharedPreferencesHelper.Add(SessionKeys.ActiveWorkComment, commentResult);
            }

            stopWatch.Stop();
            double tiempo = stopWatch.Elapsed.TotalSeconds;
            Log.Debug("Parallel", $"GetFormStatusDriverAsync TimeElapsed : {tiempo}");
            // All work is synchronous; the returned task is already complete.
            return Task.CompletedTask;
        }

        #endregion Constructors
    }
}
