using System;
using Android.App;
using Android.Widget;
using AndroidX.AppCompat.App;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Fenrevo.Prisarix.MobileApps.Utils;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.Fragments
{
    /// <summary>
    /// Ventana modal para registrar la novedad del icono tocado en IncidentFragment. Al aceptar,
    /// la novedad se guarda en el dispositivo con estado 0 (pendiente); el DispatcherService la
    /// envía al servidor y la marca con 1.
    /// </summary>
    public class _RegisterIncident
    {
        private Dialog RegisterIncident;
        private TextView lblIncidentName;
        private EditText txtIncidentDetail;
        private Button btnAgree;
        private Button btnCancel;

        [ThreadStatic]
        private TripNewsRepository _TripNewsRepository;

        public AppCompatActivity ActivitySource { get; private set; }

        /// <summary>
        /// Built by the caller with the trip, driver and event type; this dialog adds the detail,
        /// the save date and the pending status.
        /// </summary>
        public TripNews TripNews { get; private set; }

        private string DatabasePath => SharedPreferencesHelper.Get(SessionKeys.DatabasePath, "SessionData");

        public TripNewsRepository TripNewsRepository => _TripNewsRepository
                                                        ?? (_TripNewsRepository = new TripNewsRepository(DatabasePath));

        public _RegisterIncident(AppCompatActivity activity, string imageTag, TripNews tripNews)
        {
            ActivitySource = activity;
            TripNews = tripNews;
            InitializeComponents(imageTag);
        }

        /// <summary>
        /// Inicializa los componentes de la ventana modal; el título es el nombre del tipo de
        /// novedad.
        /// </summary>
        private void InitializeComponents(string incidentName)
        {
            RegisterIncident = new Dialog(ActivitySource);
            RegisterIncident.SetContentView(Resource.Layout.modal_register_incident);

            lblIncidentName = RegisterIncident.FindViewById<TextView>(Resource.Id.lblIncidentName);
            txtIncidentDetail = RegisterIncident.FindViewById<EditText>(Resource.Id.txtIncidentDetail);
            btnAgree = RegisterIncident.FindViewById<Button>(Resource.Id.btnIncidentAgree);
            btnCancel = RegisterIncident.FindViewById<Button>(Resource.Id.btnIncidentCancel);

            lblIncidentName.Text = incidentName;
            btnAgree.Click += BtnAgree_Click;
            btnCancel.Click += BtnCancel_Click;

            RegisterIncident.Show();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            RegisterIncident.Dismiss();
        }

        /// <summary>
        /// Guarda la novedad pendiente de envío. Si no se puede guardar (por ejemplo, otra novedad
        /// con la misma hora, que es la llave), el error se muestra y la ventana sigue abierta.
        /// </summary>
        private void BtnAgree_Click(object sender, EventArgs e)
        {
            try
            {
                TripNews.EventDetail = txtIncidentDetail.Text;
                TripNews.SaveDate = DateTimeUtil.GetLocalDateTime();
                // 0 is the pending status DispatcherService.SendTripNewsToServer looks for.
                TripNews.StatusCode = 0;
                TripNewsRepository.Create(TripNews);

                RegisterIncident.Dismiss();
                LayoutHelper.ShowToast(ActivitySource, ActivitySource.GetString(Resource.String.incident_saved));
            }
            catch (Exception ex)
            {
                LayoutHelper.ShowToast(ActivitySource, ex.Message, ToastLength.Short);
            }
        }
    }
}
