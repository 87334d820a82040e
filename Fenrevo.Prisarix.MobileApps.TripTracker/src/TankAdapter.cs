/*
 * List adapter that shows one row per tank with its name, measured quantity and unit, reusing
 * recycled row views when the list supplies them.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    class TankAdapter : BaseAdapter<Tank>
    {
        Context context;
        IList<Tank> Tanks;

        public TankAdapter(Context context, IList<Tank> tanks)
        {
            this.context = context;
            Tanks = tanks;
        }

        public override Tank this[int position]
        {
            get
            {
                return Tanks[position];
            }
        }

        public override int Count
        {
            get
            {
                return Tanks.Count();
            }
        }

        /// <summary>
        /// The row position doubles as the item id, so ids change if the list is reordered.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = Tanks[position];

            var view = convertView;

            // A new row is inflated without attaching it to a parent. A recycled view is reused as
            // is, and all three text fields are rewritten below so no old values remain.
            if (view == null)
            {
                view = LayoutInflater.From(context).Inflate(Resource.Layout.third_form_revision_tank_item, null, false);
            }

            var tankName = (TextView)view.FindViewById(Resource.Id.fr_trf_tank_item_name);
            var tankMeasure = (TextView)view.FindViewById(Resource.Id.fr_trf_tank_item_measure);
            var tankMeasureUnit = (TextView)view.FindViewById(Resource.Id.fr_trf_tank_item_measure_unit);
            
            tankName.Text = item.TankName;
            // Measure is converted with a plain ToString and no format.
            tankMeasure.Text = item.Measure.ToString();
            tankMeasureUnit.Text = item.MeasureUnit;


            return view;
        }
    }
}
