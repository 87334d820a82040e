using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Android.App;
using Android.Content;
using Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.DeviceRepository.LocationRepository;
using Fenrevo.Prisarix.MobileApps.Dto.Location;
using Fenrevo.Prisarix.MobileApps.TripTracker;
using Fenrevo.Prisarix.MobileApps.Utils;

namespace Fenrevo.Prisarix.MobileApps.Tests
{
    /// <summary>The app's device for the background jobs: their ids, the session a signed-in driver leaves, the local location database.</summary>
    public abstract class JobsBackgroundDevice : AppDevice
    {
        protected const int Location = 2020, Upload = 2022, Manager = 2024;

        protected static bool Scheduled(int jobId) => Device.Jobs.Scheduled.Any(j => j.Id == jobId);

        protected static List<LocationFrame> LocalFrames() =>
            new LocationFrameRepository(SharedPreferencesHelper.Get("LocationDataBasePath", "SessionData")).GetAll().ToList();

        /// <summary>Frames are keyed by the second they are taken in (yyyyMMddHHmmss): the next one is taken in a later second, as on the road.</summary>
        protected static void NextSecond() => Thread.Sleep(1000 - DateTime.Now.Millisecond + 10);

        /// <summary>The session the sign-in screen leaves for the driver (a token of the back end, the password encrypted with a new key), without going through the screens.</summary>
        protected static void SignedIn(string userName, string password)
        {
            SharedPreferencesHelper.AddInt(SessionKeys.ApplicationId, 11, "SessionData");
            var key = Security.PrisarixSecurityManager.BuildSymmetricEncryptionKey();
            Security.SessionHelper.SessionRegister(userName, new PrisarixServiceClient().AuthenticateUser(userName, password, out _), key, Security.PrisarixSecurityManager.EncryptText(password, key));
            SharedPreferencesHelper.Add(SessionKeys.IMEI, Device.State.AndroidId, "SessionData");
        }

        /// <summary>Schedules the job as the app's JobServiceHelper does.</summary>
        protected static void Schedule(int jobId, Type service) =>
            new JobServiceHelper(Application.Context).RunJobService(new ComponentName(Application.Context, Java.Lang.Class.FromType(service)), 3000, jobId);

        /// <summary>Schedules the job, runs it and waits until it has scheduled its next run.</summary>
        protected static void RunJob(int jobId, Type service)
        {
            Schedule(jobId, service);
            var scheduled = Device.Jobs.Scheduled.Single(j => j.Id == jobId);
            Device.Jobs.Run(jobId);
            WaitFor(() => Device.Jobs.Scheduled.Any(j => j.Id == jobId && !ReferenceEquals(j, scheduled)));
        }
    }

    /// <summary>
    /// The network between the device and the back end cut while the device still reports a
    /// connection: the app's HTTP goes to a listener that closes every connection at once, and
    /// counts them.
    /// </summary>
    public sealed class CutNetwork : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        readonly IWebProxy previous = WebRequest.DefaultWebProxy;
        int connections;

        public CutNetwork()
        {
            listener.Start();
            new Thread(Refuse) { IsBackground = true }.Start();
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
        }

        public int Connections => Volatile.Read(ref connections);

        void Refuse()
        {
            try
            {
                while (true)
                {
                    using (listener.AcceptTcpClient()) Interlocked.Increment(ref connections);
                }
            }
            catch (SocketException)
            {
            }
        }

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = previous;
            listener.Stop();
        }
    }
}
