/*
 * Bound-service connection that initializes the tracking manager as soon as the system hands back
 * a TrackingManagerBinder, using the activity, parameter and database path given at construction.
 * IsConnected and Binder follow the connection: they are set on connect and cleared on disconnect.
 * The status queries return false while not connected instead of touching the binder, whereas
 * TryNotifyLogoutEvent uses the binder directly and so needs a live connection.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Java.Lang;
using System;

namespace Fenrevo.Prisarix.MobileApps.Services.TrackingManager
{
	public class TrackingManagerConnection : Java.Lang.Object, IServiceConnection
    {
        public bool IsConnected { get; private set; }

        public TrackingManagerBinder Binder { get; private set; }

        public Activity SourceActivity { get; private set; }

        private object ServiceParameter { get; set; }

        private string DatabasePath { get; set; }

        /// <summary>
        /// Reads through Binder without a null check; IsServiceActived checks IsConnected before
        /// reading it.
        /// </summary>
        private bool IsTrackingManagerRuningService
        {
            get { return this.Binder.Service.IsTrackingServiceRunning; }
        }

        public TrackingManagerConnection(Activity sourceActivity, object serviceParameter, string dataBasePath)
        {
            SourceActivity = sourceActivity;

            ServiceParameter = serviceParameter;

            DatabasePath = dataBasePath;
        }

        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            // A binder of any other type yields null here, which leaves IsConnected false and
            // skips initialization.
            this.Binder = service as TrackingManagerBinder;
            this.IsConnected = this.Binder != null;

            if(this.IsConnected)
            {
                this.StartTrackingManager();
            }
        }

        private void StartTrackingManager()
        {
            // Each new connection runs initialization again with the same values captured in the
            // constructor.
            this.Binder.Service.InitializeTrackingManager(this.SourceActivity, this.ServiceParameter, this.DatabasePath);
        }


        public void OnServiceDisconnected(ComponentName name)
        {
            this.IsConnected = false;
            this.Binder = null;
        }

        public void TryNotifyLogoutEvent()
        {
            this.Binder.TryNotifyLogoutEvent();
        }

        /// <summary>
        /// Valida que el servicio de soporte de ubicación este activo.
        /// </summary>
        public bool IsLocationServiceActived()
        {
            var result = false;

            if(this.IsConnected)
            {
                result = this.Binder.Service.IsLocationServiceActived;
            }

            return result;
        }

        /// <summary>
        /// Valida que el servicio de persistencia (buffer) de ubicaciones este activo.
        /// </summary>
        public bool IsLocationBufferServiceActived()
        {
            var result = false;

            if (this.IsConnected)
            {
                result = this.Binder.Service.IsLocationBufferActived;
            }

            return result;
        }


        /// <summary>
        /// Valida que el servicio de administración de tracking este activo.
        /// </summary>
        public bool IsServiceActived()
        {
            var result = false;

            if(this.IsConnected)
            {
                result = this.IsTrackingManagerRuningService;
            }

            return result;
        }
    }
}
