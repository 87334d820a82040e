/*
 * Binder returned by DispatcherService.OnBind. It hands bound clients the service instance and
 * carries the IsBound flag that DispatcherServiceConnection sets.
 */
using Android.OS;
using Android.Runtime;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.Services
{
    public class DispatcherServiceBinder : Binder
    {
        protected DispatcherService service;
        public DispatcherService Service { get { return service; } }

        public bool IsBound { get; set; }

        public DispatcherServiceBinder(DispatcherService service)
        {
            this.service = service;
        }
    }
}
