/*
 * Receives Android's bind callbacks for DispatcherService. On connect it keeps the binder, marks
 * it bound, raises ServiceConnected and then starts the service's upload loop. On disconnect it
 * only clears the bound flag.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.Services
{
    public class DispatcherServiceConnection : Java.Lang.Object, IServiceConnection
    {
        /// <summary>
        /// Starts with an empty delegate, so raising it with no subscribers needs no null check.
        /// </summary>
        public event EventHandler<ServiceConnectedEventArgs> ServiceConnected = delegate { };

        protected DispatcherServiceBinder binder;
        public DispatcherServiceBinder Binder
        {
            get { return binder; }
            set { binder = value; }
        }

        public DispatcherServiceConnection(DispatcherServiceBinder binder)
        {
            if (binder != null)
                this.binder = binder;
        }

        /// <summary>
        /// Marks the binder bound, raises ServiceConnected, and then starts the service's upload
        /// loop, unless that loop already runs.
        /// </summary>
        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            // A binder of any other type is ignored: nothing is stored, no event is raised and the
            // loop isn't started.
            DispatcherServiceBinder ds_binder = service as DispatcherServiceBinder;
            if (ds_binder != null)
            {
                binder = ds_binder;
                binder.IsBound = true;
                ServiceConnected(this, new ServiceConnectedEventArgs() { Binder = service });

                ds_binder.Service.StartDispatcherBuffer();
            }
        }

        public void OnServiceDisconnected(ComponentName name)
        {
            binder.IsBound = false;
        }
    }
}
