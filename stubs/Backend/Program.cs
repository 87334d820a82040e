// Stand-in of the app's back end (the SOAP trip and monitoring services, the REST query service and
// the icon files): a small working replacement with its data in SQLite, not the real servers.
using System;
using System.Threading;

namespace Backend
{
    public static class Program
    {
        /// <summary>Backend.exe [--port 5080] [--data folder]; runs until Ctrl+C.</summary>
        public static void Main(string[] args)
        {
            int port = 5080;
            string data = "backend-data";
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--data") data = args[++i];
            }
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            using (var server = BackendServer.Start(data, port))
            {
                Console.WriteLine($"Back end (stand-in) listening on port {port}; data: {server.Store.FilePath}");
                stop.WaitOne();
            }
        }
    }
}
