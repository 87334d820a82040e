/*
 * Shows a modal dialog over a parent fragment that starts or ends a logistic event for a trip,
 * then reports the outcome to that fragment through its IDialogInterfaceOnClickListener. The
 * constructor requests a single location fix and builds and shows the dialog. The label reads
 * "Fin" when the event's StatusCode is 1 and "Inicio" when it is 2 or 0. On agree,
 * BuildLogisticLog either creates a new log or loads the open one and closes it. SaveLogisticEvent
 * then writes the log and mirrors its times and status onto the trip's event row.
 */
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using System;
using System.Linq;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
using Fenrevo.Prisarix.MobileApps.Utils;
using Fenrevo.Prisarix.MobileApps.TripTracker;
using AndroidX.Fragment.App;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.Fragments
{
    /// <summary>
    /// Implements ILocationListener to receive the location fix, and IDialogInterface so that this
    /// instance can be passed as the dialog argument to the parent's OnClick.
    /// </summary>
    public class _RegisterLogisticEvents : Java.Lang.Object, ILocationListener, IDialogInterface
    {
        /// <summary>
        /// Status values shared by the log and the trip event: the default status means the event
        /// has not been taken, the init status means it is in progress, and the end status means it
        /// is completed.
        /// </summary>
        private const int EVENT_END = LogisticEventTypeStatus.Completed;
        private const int EVENT_INIT = LogisticEventTypeStatus.Taken;
        private const int EVENT_DEFAULT = LogisticEventTypeStatus.NotTaken;
        /// <summary>
        /// Comments of up to and including 150 characters are accepted.
        /// </summary>
        private const int MAX_LENGTH_COMMENT = 150;

        private TextView lblLogisticEvent;
        private Button btnCancel;
        private Button btnAgree;
        private EditText txtComment;
        private TextView txtCount;
        private readonly string DATE_FORMAT = "yyyyMMddHHmmss";

        /// <summary>
        /// Assigned only when the parent fragment implements the listener interface.
        /// </summary>
        private IDialogInterfaceOnClickListener OnClickListener;
        
        [ThreadStatic]
        private LogisticEventLogRepository _LogisticEventLogRepository;
        
        [ThreadStatic]
        private TripLogisticEventTypeRepository _TripLogisticEventTypeRepository;

        private TripLogisticEventType TripLogisticEvent;
        private LogisticEventType LogisticEvent;

        /// <summary>
        /// Obtained when the object is created, before the constructor body runs, so
        /// StartRequestLocation can use it.
        /// </summary>
        private Android.Locations.LocationManager LocationManager = (Android.Locations.LocationManager)
                                               Application.Context.GetSystemService("location");
        /// <summary>
        /// Both stay 0 until OnLocationChanged fires, so a log saved before a fix arrives stores 0,
        /// 0.
        /// </summary>
        public float Latitude { get; set; }
        public float Longitude { get; set; }

        /// <summary>
        /// Created on first access with the database path that is current at that moment, then
        /// reused by this instance.
        /// </summary>
        public LogisticEventLogRepository LogisticEventLogRepository => _LogisticEventLogRepository
                                                           ?? (_LogisticEventLogRepository = 
                                                                  new LogisticEventLogRepository(DatabasePath));

        public TripLogisticEventTypeRepository TripLogisticEventTypeRepository => _TripLogisticEventTypeRepository
                                                                   ?? (_TripLogisticEventTypeRepository = 
                                                                          new TripLogisticEventTypeRepository(DatabasePath));

        public Context ContextSource { get; set; }

        private Android.App.Dialog RegisterLogisticEvents;

        /// <summary>
        /// Read from the "SessionData" preferences on every access, with no caching.
        /// </summary>
        private string DatabasePath => SharedPreferencesHelper.Get(SessionKeys.DatabasePath, "SessionData");
        /// <summary>
        /// Parsed from preferences on each access; it is used only by the uniqueness check.
        /// </summary>
        private int SelectedTripId => Convert.ToInt32(SharedPreferencesHelper.Get(SessionKeys.SelectedTripId, "SessionData"));

        public _RegisterLogisticEvents(AndroidX.Fragment.App.Fragment parentFragment,
                                       TripLogisticEventType tripLogisticEventType, LogisticEventType logisticEventType)
        {
            // If the parent does not implement the listener, no dialog is built and no location is
            // requested.
            if (parentFragment is IDialogInterfaceOnClickListener)
            {
                OnClickListener = (IDialogInterfaceOnClickListener)parentFragment;
                this.ContextSource = parentFragment.Context;
                this.TripLogisticEvent = tripLogisticEventType;
                this.LogisticEvent = logisticEventType;

                // The fix is requested before the dialog is shown, so it can arrive while the user
                // is typing the comment.
                StartRequestLocation();
                InitializeComponent();
            }
        }

        /// <summary>
        /// Inicializa los componentes del fragment
        /// </summary>
        private void InitializeComponent()
        {
            RegisterLogisticEvents = new Android.App.Dialog(ContextSource);

            RegisterLogisticEvents.SetContentView(Resource.Layout.modal_register_logistic_events);

            lblLogisticEvent = RegisterLogisticEvents.FindViewById<TextView>(Resource.Id.logisticEventName);
            btnAgree = RegisterLogisticEvents.FindViewById<Button>(Resource.Id.modalAccessYes);
            btnCancel = RegisterLogisticEvents.FindViewById<Button>(Resource.Id.modalAccessCancel);
            txtComment = RegisterLogisticEvents.FindViewById<EditText>(Resource.Id.txtComment);
            txtCount = RegisterLogisticEvents.FindViewById<TextView>(Resource.Id.count);

            btnAgree.Click += BtnAgree_Click;
            btnCancel.Click += BtnCancel_Click;
            txtComment.TextChanged += TxtCount_TextChanged;

            string eventState = string.Empty;

            if (TripLogisticEvent.StatusCode == 1)
            {
                eventState = "Fin";
            }
            if (TripLogisticEvent.StatusCode == 2 || TripLogisticEvent.StatusCode == 0)
            {
                eventState = "Inicio";
            }

            lblLogisticEvent.Text = eventState + " de " + LogisticEvent.EventTypeName;

            RegisterLogisticEvents.Show();
        }

        private void TxtCount_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Recomputed from the full text on every change, so pasted text is counted the same
            // way as typed text.
            var length = txtComment.Text.Length;
            var _count = string.Format("{0} de {1}", length, MAX_LENGTH_COMMENT);
            txtCount.Text = _count;

            // For example, 150 characters show "150 de 150" and keep Agree enabled, while 151
            // characters turn the border red and disable it.
            if (length > MAX_LENGTH_COMMENT)
            {
                txtComment.SetBackgroundResource(Resource.Drawable.bg_rounded_border_red);
                btnAgree.Enabled = false;
            }
            else
            {
                txtComment.SetBackgroundResource(Resource.Drawable.bg_rounded_border);
                btnAgree.Enabled = true;
            }
        }

        /// <summary>
        /// Cierra el fragment (Ventana modal) y ejecuta la funcion definida en la interfaz
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            // Cancel writes nothing and reports the default status, with this instance as the
            // dialog.
            RegisterLogisticEvents.Dismiss();
            OnClickListener.OnClick(this, EVENT_DEFAULT);
        }

        /// <summary>
        /// Cierra el fragment (Ventana modal) y ejecuta la funcion definida en la interfaz
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAgree_Click(object sender, EventArgs e)
        {
            ValidateLogisticEvent();
        }

        /// <summary>
        /// Permite validar si se puede almencenar el evento logistico
        /// </summary>
        private void ValidateLogisticEvent()
        {
            // The log is built before the uniqueness check, so when the event is being closed the
            // existing row is already loaded and modified in memory.
            var newLogisticEventLog = BuildLogisticLog();

            if (LogisticEvent.IsUniqueByTrip)
            {
                // Only completed logs for the selected trip (taken from preferences) and the same
                // event type block a new registration. Logs that are still in progress do not
                // block it.
                var exist = LogisticEventLogRepository.GetAll()
                    .Where(x => x.TripId.Equals(SelectedTripId) &&
                           x.EventTypeId.Equals(newLogisticEventLog.EventTypeId) && x.StatusCode.Equals(EVENT_END)).ToList().Any();
                if (exist)
                {
                    // When blocked, nothing is saved, and control still falls through to the
                    // dismissal below.
                    LayoutHelper.ShowToast(ContextSource, "Este evento logistico es unico por viaje, intente con otro.", ToastLength.Short);
                }
                else
                {
                    SaveLogisticEvent(newLogisticEventLog);
                }
            }
            else { SaveLogisticEvent(newLogisticEventLog); }

            // The dialog closes and the init status is reported in every path, including the
            // blocked one.
            RegisterLogisticEvents.Dismiss();
            OnClickListener.OnClick(this, EVENT_INIT);
        }

        /// <summary>
        /// Permite crear o actualizar un evento logistico 
        /// </summary>
        /// <returns></returns>
        private LogisticEventLog BuildLogisticLog()
        {
            LogisticEventLog logisticEventLog;

            // A completed or never-taken event starts a new log in the init status, and any other
            // status closes the open log.
            if (TripLogisticEvent.StatusCode == EVENT_END || TripLogisticEvent.StatusCode == EVENT_DEFAULT)
            {
                logisticEventLog = new LogisticEventLog
                {
                    StartTime = DateTime.Now,
                    CreatedDateUtc = DateTime.UtcNow,
                    EndTime = null,
                    EventTypeId = TripLogisticEvent.LogisticEvenTypeId,
                    StatusCode = EVENT_INIT,
                    TripId = TripLogisticEvent.TripId,
                    Comment = txtComment.Text,
                    Latitude = (float)Latitude,
                    Longitude = (float)Longitude
                };
            }
            else
            {
                // The context is opened only for the search and is disposed before the found
                // entity is modified.
                using (PrisarixMobileContext database = new PrisarixMobileContext(DatabasePath))
                {
                    // The open log is found by its trip, its type and a StartTime equal to the
                    // trip event's StartDate, which SaveLogisticEvent copied from that log when
                    // the log was started.
                    logisticEventLog = LogisticEventLogRepository.Search(x => x.TripId.Equals(TripLogisticEvent.TripId) &&
                                                        x.EventTypeId.Equals(TripLogisticEvent.LogisticEvenTypeId) &&
                                                        x.StartTime.Equals(TripLogisticEvent.StartDate), database).FirstOrDefault();
                    // If no row matches, null is returned unchanged.
                    if (logisticEventLog != null)
                    {
                        // Closing a log keeps its StartTime, stamps the end time, switches it to
                        // the end status and replaces its comment and coordinates with the current
                        // ones.
                        logisticEventLog.CreatedDateUtc = DateTime.UtcNow;
                        logisticEventLog.SendStatusCode = 0;
                        logisticEventLog.EndTime = DateTime.Now;
                        logisticEventLog.Comment = txtComment.Text;
                        logisticEventLog.StatusCode = EVENT_END;
                        logisticEventLog.Latitude = (float)Latitude;
                        logisticEventLog.Longitude = (float)Longitude;
                    }
                }
            }

            return logisticEventLog;
        }

        /// <summary>
        /// Permite añadir o actualizar el evento logistico
        /// </summary>
        /// <param name="logisticEventLog"></param>
        private void SaveLogisticEvent(LogisticEventLog logisticEventLog)
        {
            // Mirroring StartTime here is what lets a later close find this log by StartDate.
            TripLogisticEvent.StartDate = logisticEventLog.StartTime;
            TripLogisticEvent.EndDate = logisticEventLog.EndTime;
            TripLogisticEvent.StatusCode = logisticEventLog.StatusCode;
            // Create is called for both new logs and closed ones. The trip event is updated
            // afterwards.
            LogisticEventLogRepository.Create(logisticEventLog);

            TripLogisticEventTypeRepository.Update(TripLogisticEvent);
        }

        /// <summary>
        /// Método que retorna la latitud y longitud del dispositivo cuando este cambia de ubicción
        /// </summary>
        /// <param name="location"></param>
        public void OnLocationChanged(Location location)
        {
            // Device coordinates are narrowed to float, the type the log stores.
            Latitude = (float)location.Latitude;
            Longitude = (float)location.Longitude;
        }
        /// <summary>
        /// These provider callbacks are required by ILocationListener and do nothing here.
        /// </summary>
        public void OnProviderDisabled(string provider) { /*Método no implementado*/ }
        public void OnProviderEnabled(string provider) { /*Método no implementado*/ }
        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras) { /*Método no implementado*/ }

        /*Método inicicalizador de la función GetCurrentPosition*/
        private void StartRequestLocation()
        {
            // Only one fix is requested, with this instance as the listener.
            GeoInfoHelper.RequestSingleLocation(LocationManager, true, this);
        }

        /// <summary>
        /// The IDialogInterface members do nothing; the dialog is closed through
        /// RegisterLogisticEvents.Dismiss instead.
        /// </summary>
        public void Cancel()
        {
        }

        public void Dismiss()
        {
        }
    }
}
