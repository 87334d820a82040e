/*
 * Handed to bound clients. It keeps the service instance, so a client can read its state or call
 * Start to begin sending to the server.
 */
using Android.OS;

namespace Fenrevo.Prisarix.MobileApps.Services.LocationBufferService
{
    public class LocationBufferServiceBinder: Binder
    {
        public LocationBufferServiceBinder(LocationBufferService service)
        {
            Service = service;
        }

        public LocationBufferService Service { get; set; }

        public void Start()
        {
            Service.InitializeDispatchToServer();
        }
    }
}
