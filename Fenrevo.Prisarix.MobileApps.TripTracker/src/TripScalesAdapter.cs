/*
 * List adapter that shows one row per trip scale with the check-point name, programmed arrival
 * time, the arrival difference in minutes and a status icon. GetView computes the difference with
 * GetArrivalTimesDifference and picks the icon drawable from the execution status id with
 * GetOperationStatus.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    public class TripScalesAdapter : BaseAdapter<TripScale>
    {
        /// <summary>
        /// Execution status ids recognized by GetOperationStatus; any other id shows the waiting
        /// icon.
        /// </summary>
        const int EXECUTING_STATUS_OK = 2;
        const int EXECUTING_STATUS_ADVANCE = 3;
        const int EXECUTING_STATUS_LATE = 4;

        Context mcontex;
        IList<TripScale> mlist;

        public TripScalesAdapter(Context contex, IList<TripScale> list)
        {
            this.mcontex = contex;
            this.mlist = list;
        }

        public override int Count
        {
            get
            {
                return this.mlist.Count();
            }
        }

        public override TripScale this[int position]
        {
            get
            {
                return this.mlist[position];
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
                view = LayoutInflater.From(mcontex).Inflate(Resource.Layout.last_activity_view_item, null, false);
            }


           var txt_ScaleName = view.FindViewById<TextView>(Resource.Id.la_scale_item_name);
           var txt_Hour = view.FindViewById<TextView>(Resource.Id.la_scale_item_hour);
           var img_Color = view.FindViewById<ImageView>(Resource.Id.la_current_state);
           var txt_Difference = view.FindViewById<TextView>(Resource.Id.la_scale_item_difference);



            // The difference is always written as a number, so a scale with no real arrival yet
            // shows 0, the same as an on-time arrival.
            int diferenceArrivalTime = GetArrivalTimesDifference(mlist[position].RealArrivalTime, mlist[position].ProgrammedArrivalTime);

            txt_Difference.Text = diferenceArrivalTime.ToString();
            // The hour uses the current culture's short time format and is blank when there is no
            // programmed time.
            txt_Hour.Text = mlist[position].ProgrammedArrivalTime != null ? mlist[position].ProgrammedArrivalTime.Value.ToShortTimeString() : string.Empty;
            txt_ScaleName.Text = mlist[position].CheckPointName;

            int colorResource = GetOperationStatus(mlist[position].ExecutionStatusId);

            img_Color.SetImageResource(colorResource);


            return view;
        }

        private int GetOperationStatus(int operationgStatusId)
        {
            int colorResource = default(int);

            // For example, 4 gives the late icon, 2 the normal icon, 3 the advance icon, and 1 or
            // any other unlisted id the waiting icon.
            switch (operationgStatusId)
            {
                case EXECUTING_STATUS_LATE:
                    {
                        colorResource = Resource.Drawable.status_late;
                        break;
                    }
                case EXECUTING_STATUS_OK:
                    {
                        colorResource = Resource.Drawable.status_normal;
                        break;
                    }
                case EXECUTING_STATUS_ADVANCE:
                    {
                        colorResource = Resource.Drawable.status_advance;
                        break;
                    }
                default:
                    {
                        colorResource = Resource.Drawable.status_wait;
                        break;
                    }
            }

            return colorResource;
        }

        /// <summary>
        /// Returns the programmed arrival minus the real arrival in whole minutes, truncated toward
        /// zero by the int cast; a positive value means an early arrival.
        /// </summary>
        private int GetArrivalTimesDifference(DateTime? realArrivalTime, DateTime? programmedArrivalTime)
        {
            int difference = 0;

            if (realArrivalTime != null && programmedArrivalTime != null)
            {

                // For example, programmed 10:30 and real 10:45 gives -15; real 10:28:30 gives 1.5
                // minutes, which truncates to 1.
                difference = (int)(programmedArrivalTime - realArrivalTime).Value.TotalMinutes;
            }

            return difference;
        }

    }

}
