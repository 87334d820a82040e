/*
 * List adapter that turns trips into rows showing the display name, programmed departure date and
 * hour, and operating status name, reusing recycled rows.
 */
using Android.Content;
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Widget;
using Android.Views;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Android.Text.Style;
using Android.Text;
using Android.Content.Res;
using System.Globalization;


namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    public class TripsAdapter : BaseAdapter<TripInfo>
    {
        /// <summary>
        /// With the invariant culture this gives, for example, "05-Mar" for 5 March; any periods
        /// are stripped from the result afterwards.
        /// </summary>
        string OUTPUT_DATE_FORMAT = "dd-MMM";

        Context mcontex;
        IList<TripInfo> mlist;
        /// <summary>
        /// Overwritten on each GetView call, so it holds the last row bound. With scrolling and
        /// recycling, that is not necessarily a row the user chose.
        /// </summary>
        TripInfo tripInfo;

        public TripsAdapter(Context contex, IList<TripInfo> list)
        {
            this.mcontex = contex;
            this.mlist = list;
        }

        public override TripInfo this[int position]
        {
            get
            {
                return this.mlist[position];
            }
        }

        public override int Count
        {
            get
            {
                return this.mlist.Count();
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;

            if (view == null)
            {
                view = LayoutInflater.From(this.mcontex).Inflate(Resource.Layout.upcoming_trips_item_view, (ViewGroup)null, false);
            }

            var txt_currenDayMonth = view.FindViewById<TextView>(Resource.Id.ucoming_curren_day_month);
            var txt_departureDayMonth = view.FindViewById<TextView>(Resource.Id.ucoming_departure_date);
            var txt_departureHour = view.FindViewById<TextView>(Resource.Id.ucoming_departure_hour);
            var txt_trip_current_state = view.FindViewById<TextView>(Resource.Id.ucoming_trip_current_state);
  

            txt_currenDayMonth.Text = mlist[position].TripDisplayName;
            txt_departureDayMonth.Text = mlist[position].ProgrammedDepartureTime.ToString(OUTPUT_DATE_FORMAT, CultureInfo.InvariantCulture).Replace(".", string.Empty);
            // The hour uses the device's current culture, unlike the date above, which uses the
            // invariant culture.
            txt_departureHour.Text = mlist[position].ProgrammedDepartureTime.ToShortTimeString();

            txt_trip_current_state.Text = mlist[position].OperatingStatusName.ToString();

            tripInfo = mlist[position];


            return view;
        }

    }
}
