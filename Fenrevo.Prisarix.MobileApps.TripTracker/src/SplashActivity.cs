/*
 * Startup screen that prepares local storage, refreshes the local database when needed and then
 * hands over to HabeasDataActivity. OnCreate checks permissions, stores the application id and
 * writes the database and resource paths into the "SessionData" preferences; the lazily built
 * repositories read that path, so it is set before any of them is touched. InitializeApplication
 * runs on a background task: it loads environment variables, checks the stored update date and,
 * when an update is due, purges old data and reloads it from the services through
 * LoadApplicationDataAsync. Any failure drops into DeleteAppData, which wipes the cache and
 * database, recreates the database and reloads. A UI-thread continuation then starts
 * HabeasDataActivity with the collected error text.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.IO;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.TripTracker.App_Helper;
using Fenrevo.Prisarix.MobileApps.Utils;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    [Activity(Label = "@string/app_name", Theme = "@style/AppTheme.NoActionBar", MainLauncher = false, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    
    public class SplashActivity : AndroidX.AppCompat.App.AppCompatActivity
    {

        //Variables

        [ThreadStatic]
        EnvironmentRepository _EnvironmentRepository;

        [ThreadStatic]
        LocalDBHelper _LocalDBHelper;

        [ThreadStatic]
        ApiRestHelper _RestHelper;

        const string DATA_BASE_NAME = "PrisarixTripTrackerDb.db3";

        string[] _permissions;

        /// <summary>
        /// Holds the error text handed to the next screen. DeleteAppData may set it during a
        /// reload, and OnCreate's task replaces it only while it is still empty.
        /// </summary>
        public string ActivityError { get; set; }

        [ThreadStatic]
        FormDataRepository _FormDataRepository;
        #region Shared Preferences

        public string UserToken
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.UserToken, "SessionData");
            }
        }

        public string UserName
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.UserName, "SessionData");
            }
        }

        string DatabasePath
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.DatabasePath, "SessionData");
            }

            set
            {
                SharedPreferencesHelper.Add(SessionKeys.DatabasePath, value, "SessionData");
            }
        }

        string BasePath
        {
            set
            {
                SharedPreferencesHelper.Add(SessionKeys.BasePath, value, "SessionData");
            }
        }

        #endregion

        #region Repository

        /// <summary>
        /// Created on first access with the database path currently in preferences, so that first
        /// access has to come after InitilizePaths; an instance already built keeps the path it was
        /// given.
        /// </summary>
        public EnvironmentRepository EnvironmentRepository
        {
            get
            {
                if (_EnvironmentRepository == null)
                {
                    _EnvironmentRepository = new EnvironmentRepository(DatabasePath);
                }
                return _EnvironmentRepository;
            }
        }

        #endregion

        #region Helpers

        public LocalDBHelper LocalDBHelper
        {
            get
            {
                if (_LocalDBHelper == null)
                {
                    _LocalDBHelper = new LocalDBHelper(this);
                }
                return _LocalDBHelper;
            }
        }

        public ApiRestHelper RestHelper
        {
            get
            {
                if (_RestHelper == null)
                {
                    _RestHelper = new ApiRestHelper(this);
                }
                return _RestHelper;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Null until GetEnvironmentVariables runs; InitializeApplication and DeleteAppData both
        /// refresh it before the version variable is read.
        /// </summary>
        List<EnvironmentVariable> EnvironmentVariables { get; set; }

        /// <summary>
        /// Takes the first environment variable as the version entry; an empty list gives null.
        /// </summary>
        EnvironmentVariable AppVersionVariable
        {
            get
            {
                return EnvironmentVariables.FirstOrDefault();
            }
        }

        string AppVersion
        {
            get
            {                
                // VersionName of the installed package; it is compared against the stored version
                // variable and written into it.
                return PackageManager.GetPackageInfo(PackageName, 0).VersionName;
            }
        }

        /// <summary>
        /// Built on the first read and reused afterwards; OnCreate passes it to
        /// AndroidHelper.ValidatedPermission.
        /// </summary>
        public string[] Permissions
        {
            get
            {
                if (_permissions == null)
                {
                    _permissions = new string[] {
                      Android.Manifest.Permission.RequestIgnoreBatteryOptimizations,
                      Android.Manifest.Permission.AccessFineLocation,
                      Android.Manifest.Permission.AccessCoarseLocation,
                      Android.Manifest.Permission.Internet,
                      Android.Manifest.Permission.WriteExternalStorage,
                      Android.Manifest.Permission.ReadMediaImages,                      
                      Android.Manifest.Permission.ReadPhoneState,
                      Android.Manifest.Permission.AccessBackgroundLocation
                    };
                }
                return _permissions;
            }
        }

        public string DriverDocument
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.DriverDocument, "SessionData");
            }
        }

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
        #endregion

        /// <summary>
        /// Validate if user has an active session 
        /// - Load data from local database or Webservice if it is required
        /// - Validate app version
        /// </summary>
        /// <param name="savedInstanceState"></param>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            #region Screen size

            RequestedOrientation = ScreenOrientation.Portrait;
            // RequestWindowFeature has to be called before SetContentView, which Android requires;
            // the permission check is started before either.
            AndroidHelper.ValidatedPermission(Permissions, this);
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.activity_splash);
            #endregion

            //Id this application on prefenrences
            SharedPreferencesHelper.AddInt(SessionKeys.ApplicationId, 11, "SessionData");

            //Define Path properties
            InitilizePaths();


            // InitializeApplication blocks on network and database work, so it runs on a pool
            // thread. Its result becomes ActivityError only when ActivityError is still empty, so
            // a reload error that DeleteAppData already stored wins over the database
            // initialization error returned here.
            Task<string>.Factory.StartNew(() =>
            {

                string result = InitializeApplication();
                return ActivityError = string.IsNullOrEmpty(ActivityError) ? result : ActivityError;

            })
            .ContinueWith(i =>
            {

                // The continuation is scheduled on the UI thread's context so it can start an
                // activity. Because no continuation options are given, it runs whether the task
                // succeeded or faulted.
                var parameters = new Dictionary<string, string>
                {
                    { "Activity_Error",ActivityError }
                };

                LayoutHelper.StartActivity(this, typeof(HabeasDataActivity), parameters, true);

            }, TaskScheduler.FromCurrentSynchronizationContext());

        }

        /// <summary>
        /// Method for initilize path resource 
        /// </summary>
        private void InitilizePaths()
        {
            // The database goes in internal files storage and the resource folder under the cache
            // directory. Both paths are saved to preferences so the repositories and other screens
            // open the same locations.
            DatabasePath = Path.Combine(FilesDir.Path, DATA_BASE_NAME);

            string baseFolder = Path.Combine(CacheDir.Path, "Resources");
            if (!Directory.Exists(baseFolder))
                Directory.CreateDirectory(baseFolder);

            BasePath = baseFolder;
        }

        public override void OnBackPressed()
        {
            // Back is swallowed by showing a toast without calling the base method, so the user
            // cannot leave the splash screen while loading runs.
            LayoutHelper.ShowToast(this, "Esta función esta deshabilitada.",ToastLength.Long);
        }

        /// <summary>
        /// run control ethod for load data initialy section
        /// </summary>
        /// <returns></returns>
        string InitializeApplication()
        {
            string error = string.Empty;     

            try
            {
                // Variables are loaded first so AppVersionVariable is available for the version
                // check below.
                GetEnvironmentVariables();

                DateTime? latestUpdateDate = LocalDBHelper.GetLatestUpdateDate();

                // A missing update date is turned into an exception so it takes the same
                // reset-and-reload path in the catch block as any other failure.
                if (latestUpdateDate == null)
                {
                    throw new ArgumentNullException("latestUpdateDate", "la variable no puede estar vacia");
                }

                if (LocalDBHelper.MustUpdate(latestUpdateDate))
                {
                    LocalDBHelper.PurgeOldApplicationData();                    
                    // Blocks this background thread until every service call in the reload has
                    // finished.
                    error = LoadApplicationDataAsync().Result;

                    // The reload writes the running version into the version variable when one
                    // exists, so this matches after a successful reload. When there are no
                    // environment rows, AppVersionVariable is null and this line throws, which
                    // also leads to the reset below.
                    if (!AppVersionVariable.VariableValue.Equals(AppVersion))
                    {
                        throw new Exception("La versión de la aplicación no coincide con la almacenada en la base de datos.");
                    }
                }
            }
            catch (Exception ex)
            {
                // Wipes the cache and database, recreates the database and reloads, storing the
                // reload's error in ActivityError; error receives only the database initialization
                // result.
                DeleteAppData(true, out error);
                LayoutHelper.ShowToast(this, ex.Message ?? "", ToastLength.Long);
            }
            finally
            {
                // Runs after both the normal path and the reset path, using the user name, token
                // and application id read from preferences.
                LocalDBHelper.GetFormStatusDriverAsync(UserName, UserToken, SharedPreferencesHelper.GetInt(SessionKeys.ApplicationId,"SessionData"));
            }

            return error;
        }

        /// <summary>
        /// The method contains no await, and every step blocks on Task.WaitAll. The returned task
        /// is therefore already finished when callers read .Result.
        /// </summary>
        private async Task<string> LoadApplicationDataAsync()
        {
            string errorResult = string.Empty;

            var sw = new Stopwatch();
            sw.Start();

            try
            {
                var task = LocalDBHelper.UpdateDriverInfoAsync();

                // Driver info and app settings load in parallel; the remaining loads start only
                // when the driver update returns an empty string.
                Task.WaitAll(task, LocalDBHelper.GetAppSettingsAsync());

                if (string.IsNullOrEmpty(task.Result))
                {
                    var UpdateTripInformationTask = LocalDBHelper.GetTripsByUserNameAsync();
                    var GetTripNewnessTask = LocalDBHelper.GetTripNewnessByUserNameAsync();

                    var GetLogisticEventType = LocalDBHelper.GetLogisticEventTypeAsync();
                    var GetUserFormsPermissions = LocalDBHelper.GetUserFormsPermissionsAsync();

                    var GetCheckPoints = LoadCheckPointsTask();

                    // The five requests run concurrently, and the update date is saved only after
                    // all of them complete. A failed request makes WaitAll throw, so the date
                    // stays where it was.
                    Task.WaitAll(UpdateTripInformationTask, GetTripNewnessTask, GetLogisticEventType, GetUserFormsPermissions, GetCheckPoints);

                    LocalDBHelper.SaveLatestUpdateDate();
                }

                if (AppVersionVariable != null)
                {
                    // The stored version is overwritten with the running version even when the
                    // driver update returned text and the trip loads were skipped.
                    AppVersionVariable.VariableValue = AppVersion;

                    EnvironmentRepository.Update(AppVersionVariable);
                }
            }
            catch (AggregateException e)
            {
                // Every inner exception is visited and each one overwrites errorResult, so the
                // last one decides. For example, a WebException followed by an
                // InvalidOperationException returns the second exception's own message, not the
                // internet error string.
                foreach (var exception in e.Flatten().InnerExceptions)
                {
                    errorResult = exception.Message;

                    if (exception is System.Net.WebException)
                    {
                        errorResult = GetString(Resource.String.generalerrorinternet);
                    }

                    if (exception is System.Web.Services.Protocols.SoapException)
                    {
                        errorResult = GetString(Resource.String.generalerrorservice);
                    }
                }
            }

            // The elapsed time covers the whole load, including failed attempts, and is only
            // written to the debug log.
            sw.Stop();
            var timeTaken = sw.Elapsed.TotalSeconds;
            Android.Util.Log.Debug("Parallel", string.Format(" GetTripNewnessByUserNameAsync TimeElapsed : {0}", timeTaken));

            return errorResult;
        }
        async Task LoadCheckPointsTask()
        {
            // Check-points are fetched only when this setting is exactly "1"; any other value, or
            // none, completes the task at once without a request.
            string result = LocalDBHelper.GetLocalAppSettingValue("RoutegramModuleEnable");

            if(!string.IsNullOrEmpty(result)  &&  result.Equals("1"))
            {
                await RestHelper.LoadCheckPoints();
            }
        }

        void GetEnvironmentVariables()
        {
            EnvironmentVariables = EnvironmentRepository.GetAll().ToList();
        }

        /// <summary>
        /// errorResult ends as the database initialization result. When the database file could not
        /// be deleted it stays empty, and nothing is recreated or reloaded.
        /// </summary>
        void DeleteAppData(bool updateInfoApplication, out string errorResult)
        {
            errorResult = string.Empty;

            AndroidHelper.DeleteCache(this);

            if (AndroidHelper.DeleteContentDir(new Java.IO.File(DatabasePath)))
            {
                LocalDBHelper.InitializeDataBase(out errorResult);
                // The recreated database holds a new version row, which the reload stamps.
                GetEnvironmentVariables();

                if (updateInfoApplication)
                {
                    // The reload error goes straight into ActivityError, which OnCreate's task
                    // then keeps in preference to the value InitializeApplication returns.
                    ActivityError = LoadApplicationDataAsync().Result;
                }
            }
        }
    }
}
