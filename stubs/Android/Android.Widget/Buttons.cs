// Stand-in of the Android platform (Android.Widget buttons): not the real Android API.
// A compound button raises CheckedChange when its state really changes; a radio button checked
// inside a RadioGroup unchecks its siblings.
using System;
using Android.Content;
using Android.Content.Res;

namespace Android.Widget
{
    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
            Background = new Android.Graphics.Drawables.ResourceDrawable(0);
        }
    }

    public class CompoundButton : Button
    {
        bool isChecked;

        public CompoundButton(Context context) : base(context)
        {
        }

        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                (Parent as RadioGroup)?.ChildChecked(this);
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public ColorStateList ButtonTintList { get; set; }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public virtual void Toggle() => Checked = !Checked;

        public override bool PerformClick()
        {
            // Android's CompoundButton toggles even when disabled and returns whether a click
            // listener ran, but this stub does nothing on a disabled button and returns true
            // whenever it toggles.
            if (!Enabled) return false;
            Toggle();
            base.PerformClick();
            return true;
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context)
        {
        }

        /// <summary>A radio button is not unchecked by tapping it again.</summary>
        public override void Toggle()
        {
            if (!Checked) Checked = true;
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context)
        {
        }
    }

    public class ToggleButton : CompoundButton
    {
        public ToggleButton(Context context) : base(context)
        {
        }
    }
}
