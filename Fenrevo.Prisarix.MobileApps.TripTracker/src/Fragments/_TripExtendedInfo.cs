using System;
using System.Collections.Generic;
using Android.App;
using Android.Widget;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Fenrevo.Prisarix.MobileApps.Utils;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.Fragments
{
    /// <summary>
    /// Ventana modal con la información extendida del viaje: los campos personalizados que
    /// TripInfo.TripExtendedInfo trae como JSON, uno por línea como "Nombre: valor".
    /// </summary>
    public class _TripExtendedInfo
    {
        private Dialog TripExtendedInfo;
        private TextView lblTripName;
        private LinearLayout llTripExtendedInfo;
        private Button btnClose;

        public Activity Context { get; private set; }

        public _TripExtendedInfo(Activity activity, TripInfo tripInfo)
        {
            Context = activity;
            InitializeComponents(tripInfo);
        }

        /// <summary>
        /// Inicializa los componentes. A text that is not a JSON list of fields throws here, and
        /// no dialog is shown.
        /// </summary>
        private void InitializeComponents(TripInfo tripInfo)
        {
            var fields = JsonHelper.Deserialize<List<Dto.TripModel.TripExtendedInfo>>(tripInfo.TripExtendedInfo);

            TripExtendedInfo = new Dialog(Context);
            TripExtendedInfo.SetContentView(Resource.Layout.modal_trip_extended_info);

            lblTripName = TripExtendedInfo.FindViewById<TextView>(Resource.Id.lblTripExtendedInfoTrip);
            llTripExtendedInfo = TripExtendedInfo.FindViewById<LinearLayout>(Resource.Id.llTripExtendedInfo);
            btnClose = TripExtendedInfo.FindViewById<Button>(Resource.Id.btnTripExtendedInfoClose);

            lblTripName.Text = tripInfo.TripDisplayName;
            foreach (var field in fields)
            {
                llTripExtendedInfo.AddView(new TextView(Context) { Text = $"{field.TripCustomFieldName}: {field.FieldValue}" });
            }

            btnClose.Click += BtnClose_Click;

            TripExtendedInfo.Show();
        }

        private void BtnClose_Click(object sender, EventArgs e)
        {
            TripExtendedInfo.Dismiss();
        }
    }
}
