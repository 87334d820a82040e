/*
 * Binder returned to bound clients; it exposes the TrackingManagerService instance and forwards
 * logout notification to it.
 */
using Android.OS;

namespace Fenrevo.Prisarix.MobileApps.Services.TrackingManager
{
	public class TrackingManagerBinder : Binder
    {
        public TrackingManagerService Service { get; set; }

        public TrackingManagerBinder(TrackingManagerService service)
        {
            this.Service = service;
        }

        public void TryNotifyLogoutEvent()
        {
            this.Service.TryNotifyLogoutEvent();
        }
    }
}
