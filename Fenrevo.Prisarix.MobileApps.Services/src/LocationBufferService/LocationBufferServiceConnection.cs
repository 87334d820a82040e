/*
 * Tracks a binding to the buffer service. On connect it keeps the binder, but only if it is the
 * buffer service's own binder type, and starts the service through it right away. On disconnect it
 * drops the binder. IsLocationBufferActived returns the service's IsSending flag, or false while
 * no binder is connected.
 */
using System;
using Android.Content;
using Android.OS;
using Java.Lang;

namespace Fenrevo.Prisarix.MobileApps.Services.LocationBufferService
{
    public class LocationBufferServiceConnection : Java.Lang.Object, IServiceConnection
    {
        public bool IsConnected { get; private set; }

        public LocationBufferServiceBinder Binder { get; private set; }

        public LocationBufferServiceConnection() { }

        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            // The as cast yields null for any other binder type, which leaves IsConnected false
            // and nothing started.
            Binder = service as LocationBufferServiceBinder;
            IsConnected = (Binder != null);
            if (IsConnected)
            {
                Binder.Start();
            }
        }

        public void OnServiceDisconnected(ComponentName name)
        {
            IsConnected = false;
            Binder = null;
        }

        public bool IsLocationBufferActived()
        {
            var locationBufferWorked = false;

            if (IsConnected)
            {
                // Reports IsSending rather than IsRunning, so a service whose loop has stopped
                // reads as inactive.
                locationBufferWorked = Binder.Service.IsSending;
            }

            return locationBufferWorked;
        }
    }
}
