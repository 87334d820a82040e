using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using AndroidX.Fragment.App;
using Java.Interop;


namespace Fenrevo.Prisarix.MobileApps.TripTracker.Fragments
{
    /// <summary>
    /// A DialogFragment container for a DatePicker
    /// </summary>
    public class _DatePickerFragment : DialogFragment, DatePickerDialog.IOnDateSetListener
    {
        // TAG can be any string of your choice.
        public static readonly string TAG = "X:" + typeof(_DatePickerFragment).Name.ToUpper();

        //Initialize this value to prevent NullReferenceExceptions
        Action<DateTime> _dateSelectedHandler = delegate {};

        /// <summary>Create a DatePickerFragment that reports the selected date to the supplied handler.</summary>
        /// <param name="onDateSelected">The action invoked with the date chosen by the user</param>
        /// <returns>An initialized DatePickerFragment</returns>
        public static _DatePickerFragment NewInstance(Action<DateTime> onDateSelected) =>
            new _DatePickerFragment { _dateSelectedHandler = onDateSelected };

        /// <summary>Creates the DatePickerDialog showing today's date, with earlier dates disabled.</summary>
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // Opens on today's date and disables earlier dates.
            DateTime currently = DateTime.Now;
            Java.Util.Calendar calendar = Java.Util.Calendar.Instance;
            // Java Calendar months start at 0, so the .NET month is reduced by one: March (3) is
            // passed as 2.
            DatePickerDialog dialog = new DatePickerDialog(Activity, this,currently.Year, currently.Month - 1, currently.Day);
            // MinDate is the current instant, so today stays selectable while every earlier day is
            // disabled.
            dialog.DatePicker.MinDate = calendar.TimeInMillis;
            return dialog;
        }

        /// <summary>Call back function that is executed when the user changes the date.</summary>
        /// <param name="view">The caller passes the DatePicker object.</param>
        /// <param name="year">The year value chosen by the user.</param>
        /// <param name="monthOfYear">The month value chosen by the user.</param>
        /// <param name="dayOfMonth">The day-of-the month value chosen by the user.</param>
        /// <remarks>
        /// 	<para>Extracts the date from the supplied parameters, creates a DateTime object and passes it to the handler supplied to NewInstance.</para>
        /// </remarks>
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // Note: monthOfYear is a value between 0 and 11, not 1 and 12!
            var selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            Log.Debug(TAG, selectedDate.ToLongDateString());

            // When the handler passed to NewInstance is null it replaces the empty default
            // delegate, and this call throws NullReferenceException.
            _dateSelectedHandler(selectedDate);
        }
    }
}
