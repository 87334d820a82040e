/*
 * Event arguments that hand an IBinder to handlers through Binder.
 */
using System;
using Android.OS;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.Services
{
    public class ServiceConnectedEventArgs : EventArgs
    {
        public IBinder Binder { get; set; }
    }
}
