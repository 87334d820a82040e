// Stand-in of the Android platform (Google.Android.Material.Snackbar): not the real Material API.
// A shown snackbar is recorded for the device's screen, and its action can be pressed there.
using System;
using Android.Views;

namespace Google.Android.Material.Snackbar
{
    public abstract class BaseTransientBottomBar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2;
        public const int LengthShort = -1;
        public const int LengthLong = 0;

        public int Duration { get; set; }

        public abstract void Show();
    }

    public class Snackbar : BaseTransientBottomBar
    {
        string actionText;
        Action<View> action;
        readonly View view;

        Snackbar(View view, string text, int duration)
        {
            this.view = view;
            Text = text;
            Duration = duration;
        }

        public string Text { get; }

        public static Snackbar Make(View view, string text, int duration) => new Snackbar(view, text, duration);

        public static Snackbar Make(View view, int resId, int duration) => new Snackbar(view, view.Context.GetString(resId), duration);

        public Snackbar SetAction(string text, Action<View> listener)
        {
            actionText = text;
            action = listener;
            return this;
        }

        public Snackbar SetDuration(int duration)
        {
            Duration = duration;
            return this;
        }

        /// <summary>
        /// Nothing is drawn and Duration is never read, so the snackbar stays in
        /// Device.Screen.Snackbar with no timeout, whereas Material dismisses a snackbar once its
        /// duration passes.
        /// </summary>
        public override void Show()
        {
            Device.Screen.Snackbar = this;
            Device.Screen.Record("snackbar", Text + (actionText == null ? "" : " [" + actionText + "]"));
        }

        internal void PerformAction()
        {
            if (Device.Screen.Snackbar == this) Device.Screen.Snackbar = null;
            action?.Invoke(view);
        }
    }
}
