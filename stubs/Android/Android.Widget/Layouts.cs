// Stand-in of the Android platform (Android.Widget layouts and pickers): not the real Android API.
using System;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public Orientation Orientation { get; set; }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float weight) : base(width, height)
            {
                Weight = weight;
            }

            public float Weight { get; set; }
        }
    }

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    /// <summary>Holds radio buttons: at most one is checked, and CheckedRadioButtonId is its id (-1 when none).</summary>
    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context)
        {
        }

        public int CheckedRadioButtonId { get; private set; } = -1;

        /// <summary>A radio button added without id gets a generated one, as Android's RadioGroup gives it.</summary>
        public override void AddView(View child, int index)
        {
            base.AddView(child, index);
            if (child is RadioButton button)
            {
                if (button.Id == NoId) button.Id = GenerateViewId();
                if (button.Checked) ChildChecked(button);
            }
        }

        public void Check(int id)
        {
            if (id == -1) ClearCheck();
            else if (FindViewById(id) is RadioButton button) button.Checked = true;
        }

        public void ClearCheck()
        {
            for (int i = 0; i < ChildCount; i++)
                if (GetChildAt(i) is RadioButton button) button.Checked = false;
        }

        internal void ChildChecked(CompoundButton button)
        {
            if (button.Checked)
            {
                CheckedRadioButtonId = button.Id;
                for (int i = 0; i < ChildCount; i++)
                    if (GetChildAt(i) is RadioButton other && other != button) other.Checked = false;
            }
            else if (CheckedRadioButtonId == button.Id) CheckedRadioButtonId = -1;
        }
    }

    public class TableLayout : LinearLayout
    {
        public TableLayout(Context context) : base(context)
        {
            Orientation = Orientation.Vertical;
        }
    }

    public class TableRow : LinearLayout
    {
        public TableRow(Context context) : base(context)
        {
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }
    }

    public class AbsoluteLayout : ViewGroup
    {
        public AbsoluteLayout(Context context) : base(context)
        {
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context)
        {
        }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context)
        {
        }
    }

    /// <summary>A date: year, month (0-11) and day, not before MinDate (milliseconds since 1970).</summary>
    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context)
        {
            var today = DateTime.Today;
            UpdateDate(today.Year, today.Month - 1, today.Day);
        }

        public int Year { get; private set; }

        public int Month { get; private set; }

        public int DayOfMonth { get; private set; }

        /// <summary>
        /// Android's setMinDate also moves an earlier current date up to the new minimum, but this
        /// stub only stores the value, and the date moves only at the next UpdateDate.
        /// </summary>
        public long MinDate { get; set; }

        /// <summary>A date before MinDate is moved to MinDate's day, as Android's picker does.</summary>
        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            // Android also keeps the date at or below a maximum date, but this stub has no upper
            // bound.
            var min = DateTimeOffset.FromUnixTimeMilliseconds(MinDate).LocalDateTime.Date;
            if (MinDate != 0 && new DateTime(year, month + 1, dayOfMonth) < min)
            {
                (year, month, dayOfMonth) = (min.Year, min.Month - 1, min.Day);
            }
            Year = year;
            Month = month;
            DayOfMonth = dayOfMonth;
        }
    }

    public class TimePicker : FrameLayout
    {
        public TimePicker(Context context) : base(context)
        {
        }

        /// <summary>
        /// Android's TimePicker starts at the current time, but here Hour and Minute start at 0
        /// until set.
        /// </summary>
        public int Hour { get; set; }

        public int Minute { get; set; }
    }
}
