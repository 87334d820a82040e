using System;
using Android.App;
using Android.OS;
using Android.Util;
using Android.Widget;
using AndroidX.Fragment.App;


namespace Fenrevo.Prisarix.MobileApps.TripTracker.Fragments
{
    /// <summary>
    /// A DialogFragment container for a TimePicker
    /// </summary>
    public class _TimePickerFragment : DialogFragment, TimePickerDialog.IOnTimeSetListener
    {
        // TAG can be any string of your choice.
        public static readonly string TAG = "X:" + typeof(_TimePickerFragment).Name.ToUpper();

        //Initialize this value to prevent NullReferenceExceptions
        Action<DateTime> _timeSelectedHandler = delegate {};

        /// <summary>Create a TimePickerFragment that reports the selected time to the supplied handler.</summary>
        /// <param name="onTimeSelected">The action invoked with the time chosen by the user, on today's date</param>
        /// <returns>An initialized TimePickerFragment</returns>
        public static _TimePickerFragment NewInstance(Action<DateTime> onTimeSelected) =>
            new _TimePickerFragment { _timeSelectedHandler = onTimeSelected };

        /// <summary>Creates the TimePickerDialog showing the current time in 24-hour format.</summary>
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // The callers show the time as "HH:mm", so the picker uses the 24-hour view too.
            DateTime currently = DateTime.Now;
            TimePickerDialog dialog = new TimePickerDialog(Activity, this, currently.Hour, currently.Minute, true);
            return dialog;
        }

        /// <summary>Call back function that is executed when the user sets the time.</summary>
        /// <param name="view">The caller passes the TimePicker object.</param>
        /// <param name="hourOfDay">The hour value chosen by the user (0 to 23).</param>
        /// <param name="minute">The minute value chosen by the user.</param>
        /// <remarks>
        /// 	<para>Builds today's date at the chosen time and passes it to the handler supplied to NewInstance; the callers read its TimeOfDay.</para>
        /// </remarks>
        public void OnTimeSet(TimePicker view, int hourOfDay, int minute)
        {
            var selectedTime = DateTime.Today.AddHours(hourOfDay).AddMinutes(minute);
            Log.Debug(TAG, selectedTime.ToShortTimeString());

            _timeSelectedHandler(selectedTime);
        }
    }
}
