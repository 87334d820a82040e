using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Widget;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.Fragments
{
    /// <summary>
    /// Ventana modal para cambiar el estado operativo del viaje seleccionado. El estado elegido
    /// queda en las preferencias de la sesión (OperatingStatusId y OperatingStatusName), de donde
    /// TripsScalesActivity lee el texto de su botón, y el botón se actualiza al aceptar.
    /// </summary>
    public class _ManageStatus
    {
        private Dialog ManageStatus;
        private TextView lblTripName;
        private TextView lblCurrentStatus;
        private Spinner ddlOperatingStatus;
        private Button btnAgree;
        private Button btnCancel;

        private List<DropDownListItem> StatusList;
        private DropDownListItem StatusSelected;

        public Activity Context { get; private set; }
        public int TripId { get; private set; }

        public _ManageStatus(Activity activity, string currentStatusName, int operatingStatusId, string tripName, int tripId)
        {
            Context = activity;
            TripId = tripId;
            InitializeComponents(currentStatusName, operatingStatusId, tripName);
        }

        /// <summary>
        /// Inicializa los componentes; la lista abre en el estado actual del viaje.
        /// </summary>
        private void InitializeComponents(string currentStatusName, int operatingStatusId, string tripName)
        {
            ManageStatus = new Dialog(Context);
            ManageStatus.SetContentView(Resource.Layout.modal_manage_status);

            lblTripName = ManageStatus.FindViewById<TextView>(Resource.Id.lblManageStatusTrip);
            lblCurrentStatus = ManageStatus.FindViewById<TextView>(Resource.Id.lblManageStatusCurrent);
            ddlOperatingStatus = ManageStatus.FindViewById<Spinner>(Resource.Id.ddlOperatingStatus);
            btnAgree = ManageStatus.FindViewById<Button>(Resource.Id.btnManageStatusAgree);
            btnCancel = ManageStatus.FindViewById<Button>(Resource.Id.btnManageStatusCancel);

            lblTripName.Text = tripName;
            lblCurrentStatus.Text = currentStatusName;

            BuildStatusList();
            // An id outside the list (no status yet) opens on the first state.
            var position = Math.Max(0, StatusList.FindIndex(x => x.Key == operatingStatusId));
            StatusSelected = StatusList[position];
            ddlOperatingStatus.SetSelection(position);
            ddlOperatingStatus.ItemSelected += DdlOperatingStatus_ItemSelected;

            btnAgree.Click += BtnAgree_Click;
            btnCancel.Click += BtnCancel_Click;

            ManageStatus.Show();
        }

        /// <summary>
        /// The states and ids of OperatingStatusType, in that order; the spinner position is the
        /// list index.
        /// </summary>
        private void BuildStatusList()
        {
            StatusList = new List<DropDownListItem>
            {
                new DropDownListItem { Key = (int)OperatingStatusType.Programmed, Value = Context.GetString(Resource.String.operating_status_programmed) },
                new DropDownListItem { Key = (int)OperatingStatusType.Executing, Value = Context.GetString(Resource.String.operating_status_executing) },
                new DropDownListItem { Key = (int)OperatingStatusType.Canceled, Value = Context.GetString(Resource.String.operating_status_canceled) },
                new DropDownListItem { Key = (int)OperatingStatusType.Finish, Value = Context.GetString(Resource.String.operating_status_finished) }
            };

            ddlOperatingStatus.Adapter = new ArrayAdapter(Context, Android.Resource.Layout.SimpleSpinnerItem,
                StatusList.Select(x => x.Value).ToList());
        }

        private void DdlOperatingStatus_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            StatusSelected = StatusList[e.Position];
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            ManageStatus.Dismiss();
        }

        /// <summary>
        /// Guarda el estado elegido en la sesión y lo muestra en el botón de la pantalla del viaje.
        /// </summary>
        private void BtnAgree_Click(object sender, EventArgs e)
        {
            SharedPreferencesHelper.AddInt(SessionKeys.OperatingStatusId, StatusSelected.Key, "SessionData");
            SharedPreferencesHelper.Add(SessionKeys.OperatingStatusName, StatusSelected.Value, "SessionData");
            Context.FindViewById<Button>(Resource.Id.btnManageStatus).Text = StatusSelected.Value;
            ManageStatus.Dismiss();
        }
    }
}
