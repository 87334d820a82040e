/*
 * Binds FormDataInfo records to list rows in two layouts: the first adapter shows AuxValue1,
 * AuxValue2, a formatted save date and a status, while the second uses ListItemOTStatus2 and
 * leaves out AuxValue2. Both reuse a recycled row when the list offers one and rewrite every shown
 * field on each call, so no stale text carries over. StatusCode 0 maps to red "Pendiente" and any
 * other code to green "Enviado".
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Globalization;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    public class MilkCollecLogsAdapter : BaseAdapter<FormDataInfo>
    {
        private const string SENT_STATUS = "Enviado";
        private readonly IList<FormDataInfo> _items;
        private readonly Context _context;
        private readonly string PENDING_STATUS = "Pendiente";
        private string OUTPUT_DATE_FORMAT = "dd-MMM HH:mm";

        public MilkCollecLogsAdapter(Context context, IList<FormDataInfo> items)
        {
            _context = context;
            _items = items;
        }

        public override FormDataInfo this[int position] => _items[position];

        public override int Count => _items.Count;

        /// <summary>
        /// Positions double as ids, so an id names a row only until the list changes.
        /// </summary>
        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = _items[position];

            View view = convertView;
            if (view == null)
            {
                // Passing parent with attachToRoot false gives the row the parent's layout params
                // without adding it; the list attaches it itself.
                view = LayoutInflater.FromContext(_context).Inflate(Resource.Layout.ListItemOTStatus, parent, false);
            }


            TextView txtNumber = view.FindViewById<TextView>(Resource.Id.txtNumber);
            TextView txtFinca = view.FindViewById<TextView>(Resource.Id.txtGenericOne);
            TextView txtDate = view.FindViewById<TextView>(Resource.Id.txtDate);
            TextView txtStatus = view.FindViewById<TextView>(Resource.Id.txtGenericFive);

            txtNumber.Text = item.AuxValue1;
            txtFinca.Text = item.AuxValue2;
            // Invariant culture keeps month names the same whatever the device language; a save at
            // 5 March 14:30 shows as "05-Mar 14:30", and any period in the result is removed.
            txtDate.Text = item.SaveDate.ToString(OUTPUT_DATE_FORMAT, CultureInfo.InvariantCulture).Replace(".", string.Empty);
            txtStatus.Text = item.StatusCode == 0 ? PENDING_STATUS : SENT_STATUS;
            var color = item.StatusCode == 0 ? Color.Red : Color.ForestGreen;

            txtStatus.SetTextColor(color);

            return view;
        }
    }

    /// <summary>
    /// Same binding as MilkCollecLogsAdapter but internal to the assembly and without AuxValue2;
    /// its row layout must still contain txtNumber, txtDate and txtGenericFive, or FindViewById
    /// returns null and the text assignment throws.
    /// </summary>
    class MilkCollecLogsAdapterBrinovo : BaseAdapter<FormDataInfo>
    {
        private const string SENT_STATUS = "Enviado";
        private readonly IList<FormDataInfo> _items;
        private readonly Context _context;
        private readonly string PENDING_STATUS = "Pendiente";
        private string OUTPUT_DATE_FORMAT = "dd-MMM HH:mm";

        public MilkCollecLogsAdapterBrinovo(Context context, IList<FormDataInfo> items)
        {
            _context = context;
            _items = items;
        }

        public override FormDataInfo this[int position] => _items[position];

        public override int Count => _items.Count;

        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = _items[position];

            View view = convertView;
            if (view == null)
            {
                view = LayoutInflater.FromContext(_context).Inflate(Resource.Layout.ListItemOTStatus2, parent, false);
            }


            TextView txtNumber = view.FindViewById<TextView>(Resource.Id.txtNumber);
            TextView txtDate = view.FindViewById<TextView>(Resource.Id.txtDate);
            TextView txtStatus = view.FindViewById<TextView>(Resource.Id.txtGenericFive);

            txtNumber.Text = item.AuxValue1;
            txtDate.Text = item.SaveDate.ToString(OUTPUT_DATE_FORMAT, CultureInfo.InvariantCulture).Replace(".", string.Empty);
            txtStatus.Text = item.StatusCode == 0 ? PENDING_STATUS : SENT_STATUS;
            var color = item.StatusCode == 0 ? Color.Red : Color.ForestGreen;
            txtStatus.SetTextColor(color);

            return view;
        }
    }
}
