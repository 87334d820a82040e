/*
 * An Android foreground service that forwards locally stored location frames to the server in
 * batches. The first start shows a notification and launches a background loop. Every 60 seconds,
 * when the device has internet access, the loop reads the records still marked 0, sends them
 * oldest first through the service client, and marks each accepted one as 1. Each cycle that finds
 * nothing pending adds to a counter, and on the tenth such cycle the service stops itself.
 * IsSending both keeps the loop running and is what bound clients read to see whether the buffer
 * is active.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.DeviceRepository.LocationRepository;
using Fenrevo.Prisarix.MobileApps.DeviceRepository.LocalDatabase;
using Fenrevo.Prisarix.MobileApps.Utils;
using System.Linq;
using Xamarin.Essentials;
using Fenrevo.Prisarix.MobileApps.Dto.Location;
using System.Threading.Tasks;

namespace Fenrevo.Prisarix.MobileApps.Services.LocationBufferService
{
    /// <summary>
    /// Tarea que revisa la base de datos local y busca registros que no se le han enviado
    /// al servidor para enviar los datos de ubicación empaquetados.
    /// </summary>
    [Service]
    public class LocationBufferService : Service
    {
        private readonly string TAG = typeof(LocationBufferService).Name;
        public static readonly int SETTINGS_BUFFER_DISPATCHER_EXECUTION_TIME_SECONDS = 60;
        /// <summary>
        /// The SendServerStatus value of a record not yet accepted by the server; accepted records
        /// are set to 1.
        /// </summary>
        private const int DEFAULT_VALUE = 0;
        
        /// <summary>
        /// Es una línea que se imprime por pantalla en el Log Cat.
        /// </summary>
        private const string LOG_TAG_INFO = "LocationService";

        private IBinder Binder;

        private PrisarixServiceClient _PrisarixServiceClient;
        private LocationFrameRepository _LocationFrameRepository;
        /// <summary>
        /// Counts cycles that found no pending records; it is never reset, so the ten cycles need
        /// not be consecutive.
        /// </summary>
        private int CountForFinishedService;

        #region InitializeRepository

        public bool IsBusy { get; set; }
        /// <summary>
        /// Keeps the dispatch loop alive; only StopBufferService sets it to false.
        /// </summary>
        public bool IsSending { get; set; }

        public PrisarixServiceClient PrisarixServiceClient => 
            _PrisarixServiceClient ?? (_PrisarixServiceClient = new PrisarixServiceClient());

        /// <summary>
        /// Read from shared preferences on every access, so each SaveTracking call uses the token
        /// stored at that moment.
        /// </summary>
        private string UserToken =>
            SharedPreferencesHelper.Get(SessionKeys.UserToken, "SessionData");
        
        public int ApplicationId => 
            SharedPreferencesHelper.GetInt(SessionKeys.ApplicationId, "SessionData");

        private string LocationDataBasePath => 
            SharedPreferencesHelper.Get(ServicesKeys.LocationDataBasePath, "SessionData");

        /// <summary>
        /// Created on first access with the path stored at that time; the instance is kept for the
        /// life of the service.
        /// </summary>
        public LocationFrameRepository LocationFrameRepository =>
            _LocationFrameRepository ?? (_LocationFrameRepository = new LocationFrameRepository(LocationDataBasePath));

        #endregion InitializeRepository

        #region Implements

        /// <summary>
        /// Set after the first start so that repeated start commands do not add a second loop or
        /// call StartForeground again.
        /// </summary>
        public bool IsRunning { get; private set; }

        public override IBinder OnBind(Intent intent)
        {
            // A new binder is built on each bind, wrapping this same instance.
            Binder = new LocationBufferServiceBinder(this);
            return Binder;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            if(!IsRunning) 
            {
                // Passing false builds the notification without posting it; StartForeground then
                // posts it.
                var notification = NotificationApplication(GetString(Resource.String.notification_message_buffer_init), ServicesKeys.LocationBufferChanelNotification, false);
                // The channel id also serves as the notification id.
                StartForeground(ServicesKeys.LocationBufferChanelNotification, notification);

                StartDispatch();
            }

            IsRunning = true;
            // Sticky lets the system recreate the service after killing it. The new instance
            // starts with IsRunning false, so it starts the loop again.
            return Android.App.StartCommandResult.Sticky;
        }

        /// <summary>
        /// Se definió en este punto porque normalmente se inicia el servicio al iniciar el aplicativo.
        /// </summary>
        public void InitializeDispatchToServer()
        {
            var intent = new Intent(this, typeof(LocationBufferService));
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                // From Android 8 on, a service started while the app is in the background must go
                // through StartForegroundService. OnStartCommand then meets the matching
                // StartForeground requirement.
                StartForegroundService(intent);
            }
            else
            {
                StartService(intent);
            }
        }
        
        private void StartDispatch()
        {
            IsSending = true;

            var executionTime = System.Convert.ToInt32(TimeSpan.FromSeconds(SETTINGS_BUFFER_DISPATCHER_EXECUTION_TIME_SECONDS).TotalMilliseconds);
            // The loop runs on the thread pool and is not awaited, so OnStartCommand returns at
            // once.
            Task.Run(async () =>
            {
                while (IsSending)
                {
                    var message = "Ejecución periodica del buffer.";
                    Log.Info(LOG_TAG_INFO, "Info : " + message);
                    // Without internet the cycle neither sends nor counts as empty; it only waits.
                    if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        await SendToServer();
                    }

                    // Siempre dormir el hilo por la cantidad de tiempo acordado.
                    await Task.Delay(executionTime);
                }
            });
        }

        public async Task SendToServer()
        {
            await Task.Run(() => 
            {
                // ToList takes a snapshot before the loop starts, so updating records during the
                // loop does not change the sequence being walked.
                var locationFrames = LocationFrameRepository
                                            .GetAll()
                                                .Where(x => x.SendServerStatus == DEFAULT_VALUE)
                                                .OrderBy(l => l.DateTimeUTC)
                                                .ToList();

                if (locationFrames.Any())
                {
                    IsSending = true;
                    foreach (var locationFrame in locationFrames)
                    {
                        // Each record is sent on its own, one blocking call at a time. Any result
                        // other than 0 or -2 leaves the record pending and moves on to the next
                        // one.
                        var resultSave = PrisarixServiceClient
                                            .SaveTracking(locationFrame, UserToken, ApplicationId);
                        // A result of 0 marks the record as sent (status 1), so
                        // DeleteLocationsFrames can purge it later.
                        if (resultSave.Equals(0))
                        {
                            locationFrame.SendServerStatus = 1;
                            LocationFrameRepository.Update(locationFrame);
                            continue;
                        }

                        // A result of -2 ends this cycle early; a record that fails stays at 0
                        // and is retried next cycle.
                        if (resultSave == -2)
                            return;
                    }
                }
                else
                {
                    CountForFinishedService++;
                    // Reached only by cycles that had internet access, because otherwise
                    // SendToServer is not called.
                    if(CountForFinishedService.Equals(10))
                    {
                        StopBufferService();
                    }
                }
            });
        }

        private void StopBufferService()
        {
            // Clearing the flag ends the loop at its next check, which comes after the current
            // 60-second delay.
            IsSending = false;
            StopForeground(true);
            StopService(new Intent(this, typeof(LocationBufferService)));
        }

        #endregion Implements

        #region Notificación

        /// <summary>
        /// Objetiene la notificación a mostrar en el panel de notificaciones
        /// </summary>
        /// <param name="message"></param> Mensaje a mostrar
        /// <param name="notify"></param> Si se solo guardará o se mostrará
        public Notification NotificationApplication(string message, int channelId, bool notify)
        {
            // The channel is created again every time a notification is built, with TAG passed as
            // two of its arguments.
            LayoutHelper.CreateNotificationChannel(this, TAG, TAG, channelId.ToString(), NotificationImportance.Max);
            return LayoutHelper.ShowNotification(this, GetString(Resource.String.notification_title), message,
                Resource.Drawable.NotificationMobile, channelId, notify);
        }

        #endregion Notificación
    
    }
}
