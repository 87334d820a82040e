using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Backend;

namespace Fenrevo.Prisarix.MobileApps.Tests
{
    /// <summary>
    /// The back-end stand-in, started once for the test process on a free loopback port with a fresh
    /// data folder, and the process's HTTP proxy setting pointed at it (as the device's --http-proxy
    /// does), so the app's clients keep their URLs.
    /// </summary>
    public static class RemoteBackend
    {
        static readonly Lazy<BackendServer> server = new Lazy<BackendServer>(() =>
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var started = BackendServer.Start(Path.Combine(Path.GetTempPath(), "prisarix-backend-" + Guid.NewGuid().ToString("N")), port);
            Environment.SetEnvironmentVariable("http_proxy", $"http://127.0.0.1:{port}");
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
            return started;
        });

        /// <summary>The back end's store, to read back what the app sent.</summary>
        public static Store Store => server.Value.Store;
    }
}
