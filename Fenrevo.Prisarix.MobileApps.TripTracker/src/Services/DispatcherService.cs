/*
 * Runs a background loop that uploads locally stored records to the server at a fixed interval.
 * StartDispatcherBuffer starts the loop once, and each pass calls DoWork, which sends pending form
 * data, then trip news, then logistic event logs. A row is pending while its status code is 0. It
 * is set to 1 only when its upload call returns a null or empty string, so any other reply leaves
 * it for the next pass. Repositories and clients are built lazily on first use, and OnDestroy
 * cancels the token that ends the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.AppFacade.Trips;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Fenrevo.Prisarix.MobileApps.Utils;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.Services
{
    [Service]
    public class DispatcherService : Service
    {
        /// <summary>
        /// Pause between passes, in seconds. StartDispatcherBuffer turns the default of 30 into
        /// 30000 ms.
        /// </summary>
        public static readonly int DISPATCHER_SECONDS_DEFAULT_VALUE = 30;
        /// <summary>
        /// Passed with every upload call in the three Send methods.
        /// </summary>
        public static readonly int APPLICATION_ID = 11;
        private string LOG_STATE_SENDED_TEXT = "Enviado";

        public string UserToken
        {
            get { return DeviceRepository.SharedPreferencesHelper.Get(SessionKeys.UserToken, DataPersistenceType.SessionData); }
        }

        private FormDataRepository _FormDataRepository;
        /// <summary>
        /// Built on first access with the DatabasePath stored at that moment, so a later change of
        /// the stored path doesn't reach an instance already created. The setter can replace it.
        /// </summary>
        public FormDataRepository FormDataRepository
        {
            get
            {
                if (_FormDataRepository == null)
                {
                    _FormDataRepository = new FormDataRepository(DatabasePath);
                }
                return _FormDataRepository;
            }
            set { _FormDataRepository = value; }
        }

        [ThreadStatic]
        private LogisticEventLogRepository _LogisticEventLogRepository;
        public LogisticEventLogRepository LogisticEventLogRepository
        {
            get
            {
                if (_LogisticEventLogRepository == null)
                {
                    _LogisticEventLogRepository = new LogisticEventLogRepository(DatabasePath);
                }
                return _LogisticEventLogRepository;
            }
        }

        [ThreadStatic]
        private TripNewsRepository _TripNewsRepository;
        public TripNewsRepository TripNewsRepository
        {
            get
            {
                if (_TripNewsRepository == null)
                {
                    _TripNewsRepository = new TripNewsRepository(DatabasePath);
                }
                return _TripNewsRepository;
            }
        }

        private PrisarixServiceClient _PrisarixServiceClient;
        public PrisarixServiceClient PrisarixServiceClient
        {
            get
            {
                if (_PrisarixServiceClient == null)
                {
                    _PrisarixServiceClient = new PrisarixServiceClient();
                }
                return _PrisarixServiceClient;
            }
        }

        [ThreadStatic]
        private TripFacade _TripFacade;
        /// <summary>
        /// TripFacade carries the form-data upload, while trip news and event logs go through
        /// PrisarixServiceClient.
        /// </summary>
        public TripFacade TripFacade
        {
            get
            {
                if (_TripFacade == null)
                {
                    _TripFacade = new TripFacade();
                }
                return _TripFacade;
            }
        }

        private IBinder binder;

        private CancellationToken CancellationToken;

        private readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

        private Task dispatcherLoop;

        /// <summary>
        /// Read from session-scoped preferences on every access, so each new context and each
        /// lazily built repository uses the current value.
        /// </summary>
        private string DatabasePath
        {
            get { return DeviceRepository.SharedPreferencesHelper.Get(SessionKeys.DatabasePath, DataPersistenceType.SessionData); }
        }

        /// <summary>
        /// Each bind hands out a new binder wrapping this same service instance. The upload loop is
        /// started by the connection, not here.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            binder = new DispatcherServiceBinder(this);
            return binder;
        }

        /// <summary>
        /// Sticky asks the system to recreate the service after it is killed. The intent is ignored
        /// and the loop is not started from here.
        /// </summary>
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        /// <summary>
        /// Starts the endless upload loop once; a call while it runs (a second client binding, or
        /// a rebind) leaves that loop alone, so the pending rows are not uploaded twice.
        /// </summary>
        public void StartDispatcherBuffer()
        {
            // IsCompleted is also true for a loop that ended by cancellation or fault, so such a
            // loop gets replaced. Once OnDestroy has cancelled the source it stays cancelled, and
            // a task started here afterwards ends at once.
            if (dispatcherLoop != null && !dispatcherLoop.IsCompleted)
                return;
            int executionTime = Convert.ToInt32(TimeSpan.FromSeconds(DISPATCHER_SECONDS_DEFAULT_VALUE).TotalMilliseconds);

            // CancellationToken comes from the service's token source, which is cancelled when the
            // service is destroyed.
            CancellationToken = cancellationTokenSource.Token;
            // Each pass runs DoWork to the end before waiting, so the interval counts from the end
            // of a pass: a pass taking 4 s gives about 34 s between starts. A cancel during the
            // wait ends the task through the exception from Task.Delay.
            dispatcherLoop = Task.Run(async () =>
            {
                while (!CancellationToken.IsCancellationRequested)
                {
                    DoWork();
                    await Task.Delay(executionTime, CancellationToken);
                }
            }, CancellationToken);
        }

        public override void OnDestroy()
        {
            // Stops the loop at its next check or inside the pending delay. A pass already inside
            // DoWork runs to its end first.
            cancellationTokenSource.Cancel();
            base.OnDestroy();
        }

        /// <summary>
        /// Each Send method catches its own exceptions, so a failure in one kind doesn't stop the
        /// next kind in this pass.
        /// </summary>
        private void DoWork()
        {
            SendFormDataToServer();

            SendTripNewsToServer();

            SendLogisticEventLog();
        }

        public void SendFormDataToServer()
        {
            try
            {
                // This context serves only the search. Updates go through the repository's Update,
                // which is not given this context.
                using (PrisarixMobileContext database = new PrisarixMobileContext(DatabasePath))
                {
                    // ToList takes the pending rows before any of them is updated, so marking rows
                    // as sent doesn't disturb the loop.
                    IList<FormDataInfo> formDataTask = FormDataRepository.Search(x => x.StatusCode == 0, database).ToList();
                    if (formDataTask.Any())
                    {
                        foreach (var item in formDataTask)
                        {
                            var response = TripFacade.SaveFormData(item.JsonFormData, item.Partitionkey, item.RowKey, item.FormId, APPLICATION_ID);
                            // A null or empty response counts as success. Any other text leaves
                            // StatusCode at 0, so the row is sent again next pass. An exception
                            // ends this kind's pass: rows already marked stay marked, and the rest
                            // wait.
                            if (string.IsNullOrEmpty(response))
                            {
                                item.StatusCode = 1;
                                FormDataRepository.Update(item);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        public void SendLogisticEventLog()
        {
            try
            {
                // Loads every log and filters in memory for SendStatusCode 0, ordered by StartTime
                // so that older events are sent first.
                var logisticEventLogs = LogisticEventLogRepository.GetAll()
                    .Where(s => s.SendStatusCode.Equals(0))
                    .OrderBy(o => o.StartTime)
                    .ToList();
                if (logisticEventLogs.Any())
                {
                    foreach (var item in logisticEventLogs)
                    {
                        var response = PrisarixServiceClient.SaveLogisticEvenLog(item, APPLICATION_ID);
                        if (string.IsNullOrEmpty(response))
                        {
                            item.SendStatusCode = 1;
                            LogisticEventLogRepository.Update(item);
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        public void SendTripNewsToServer()
        {
            try
            {
                using (PrisarixMobileContext database = new PrisarixMobileContext(DatabasePath))
                {
                    // Pending trip news are rows with StatusCode 0. They follow the same success
                    // rule as form data.
                    IEnumerable<TripNews> tripNews = TripNewsRepository.Search(x => x.StatusCode == 0, database).ToList();
                    if (tripNews.Any())
                    {
                        foreach (var item in tripNews)
                        {
                            var response = PrisarixServiceClient.SaveTripNews(item, APPLICATION_ID);
                            if (string.IsNullOrEmpty(response))
                            {
                                item.StatusCode = 1;
                                TripNewsRepository.Update(item);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
        }
    }
}
