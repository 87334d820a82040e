// Stand-in of the app's back end: the HTTP side. Serves by path whatever the host name, so the app
// keeps its URLs and reaches it through the device's HTTP proxy setting; loopback callers only.
using System;
using System.Net;
using System.Text;
using System.Threading;
using Fenrevo.Prisarix.MobileApps.AppFacade.PrisarixMonitoringProxy;
using Fenrevo.Prisarix.MobileApps.AppFacade.PrisarixTripProxy;

namespace Backend
{
    public sealed class BackendServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly SoapEndpoint tripEndpoint;
        readonly SoapEndpoint monitoringEndpoint;
        readonly QueryService queryService;

        public Store Store { get; }

        BackendServer(string dataFolder)
        {
            Store = new Store(dataFolder);
            var sessions = new Sessions(Store);
            tripEndpoint = new SoapEndpoint(typeof(PrisarixTripService), new TripService(Store, sessions));
            monitoringEndpoint = new SoapEndpoint(typeof(PrisarixMonitoringService), new MonitoringService(Store, sessions));
            queryService = new QueryService(Store, sessions);
        }

        public static BackendServer Start(string dataFolder, int port)
        {
            var server = new BackendServer(dataFolder);
            server.listener.Prefixes.Add($"http://*:{port}/");
            server.listener.Start();
            new Thread(server.Listen) { IsBackground = true, Name = "Backend" }.Start();
            return server;
        }

        void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    // A caller that hangs up before its answer is written must not end the server.
                    try { Serve(context); }
                    catch (Exception e) { Console.Error.WriteLine($"{context.Request.RawUrl}: the caller left: {e.Message}"); }
                });
            }
        }

        void Serve(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                string path = context.Request.Url.AbsolutePath;
                if (!IPAddress.IsLoopback(context.Request.RemoteEndPoint.Address)) response.StatusCode = 403;
                else lock (Store)
                {
                    if (path.EndsWith("/PrisarixTripService.svc")) tripEndpoint.Serve(context);
                    else if (path.EndsWith("/PrisarixMonitoringService.svc")) monitoringEndpoint.Serve(context);
                    else if (path.Contains("/PrisarixQueryService.svc/rest/")) queryService.Serve(context);
                    else if (path.StartsWith("/blob/")) queryService.ServeIcon(context);
                    else response.StatusCode = 404;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"{context.Request.HttpMethod} {context.Request.RawUrl}: {e}");
                Write(response, 500, "text/plain", e.Message);
            }
            finally
            {
                response.Close();
            }
        }

        public static void Write(HttpListenerResponse response, int status, string contentType, string body)
        {
            response.StatusCode = status;
            Write(response, contentType + "; charset=utf-8", Encoding.UTF8.GetBytes(body));
        }

        public static void Write(HttpListenerResponse response, string contentType, byte[] body)
        {
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    /// <summary>A refusal the services answer as a SOAP fault (or HTTP 401 on the REST side).</summary>
    public sealed class ServiceFault : Exception
    {
        public ServiceFault(string message) : base(message) { }
    }
}
