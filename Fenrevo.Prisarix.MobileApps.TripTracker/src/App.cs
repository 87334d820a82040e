/*
 * Keeps one process-wide App object that owns a connection to DispatcherService and lets callers
 * start, bind, unbind and stop that service. StartDispatcherService starts the service and binds
 * it on a background task. When the connection reports success, App raises
 * FormDataDispatcherServiceConnected. FormDataDispatcherService reads the service through the
 * connection's binder. The static connection and the _isBound flag are shared by the two static
 * methods, with _bindLock guarding the flag.
 */
using Android.App;
using Android.Content;
using System.Threading.Tasks;
using Fenrevo.Prisarix.MobileApps.TripTracker.Services;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    // This is just a simple Singleton Class to allow access to global variables of the App
	public class App
    {
        /// <summary>
        /// Starts with an empty delegate so it can be raised with no subscribers.
        /// </summary>
        public event System.EventHandler<ServiceConnectedEventArgs> FormDataDispatcherServiceConnected = delegate { };
        
        /// <summary>
        /// Static, but assigned by the instance constructor, which the static constructor runs
        /// once.
        /// </summary>
        private static DispatcherServiceConnection FormDataDispatcherServiceConnection;

        private static readonly object _bindLock = new object();
        /// <summary>
        /// True only between a BindService call that returned true and the next
        /// StopDispatcherService.
        /// </summary>
        private static bool _isBound;
       
        private static App _current;
        public static App Current { get { return _current; } }
        public DispatcherService FormDataDispatcherService
        {
            get
            {
                DispatcherService service = null;

                // Binder is null until the connection is established, so callers may get a null
                // service.
                if (FormDataDispatcherServiceConnection.Binder != null)
                {
                    service = FormDataDispatcherServiceConnection.Binder.Service;
                }

                return service;
            }
        }
        static App()
        {
           _current = new App();
        }

        protected App()
        {
            FormDataDispatcherServiceConnection = new DispatcherServiceConnection(null);
            FormDataDispatcherServiceConnection.ServiceConnected += FormDataDispatcherServiceConnection_ServiceConnected;
        }

        private void FormDataDispatcherServiceConnection_ServiceConnected(object sender, ServiceConnectedEventArgs e)
        {
            FormDataDispatcherServiceConnected(this, e);
        }

        public static void StartDispatcherService()
        {
            // Runs on a pool thread, so this method returns before the service is bound.
            Task.Factory.StartNew(() =>
            {
                // Starting before binding keeps the service running after it is unbound, until
                // StopSelf is called.
                Application.Context.StartService(new Intent(Application.Context, typeof(DispatcherService)));
                var Context = Application.Context;
                using (var intent = new Intent(Context, typeof(DispatcherService)))
                {
                    lock (_bindLock)
                    {
                        // If BindService returns false, _isBound stays false and
                        // StopDispatcherService skips unbinding.
                        _isBound = Context.BindService(intent, FormDataDispatcherServiceConnection, Bind.AutoCreate);
                    }
                }
            });
        }

        public static void StopDispatcherService()
        {
            lock (_bindLock)
            {
                if (_isBound)
                {
                    Application.Context.UnbindService(FormDataDispatcherServiceConnection);
                    _isBound = false;
                }
            }

            if (Current.FormDataDispatcherService != null)
            {
                Current.FormDataDispatcherService.StopSelf();
            }
        }

    }
}
