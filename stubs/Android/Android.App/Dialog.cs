// Stand-in of the Android platform (Android.App dialogs): not the real Android API.
// A shown dialog stays open on the device's screen until it is dismissed or one of its buttons is
// pressed (Device.Screen.PressDialogButton).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        public Dialog(Context context) : this(context, 0)
        {
        }

        /// <summary>Android's dialog makes a handler of the calling thread's looper: off the main thread there is none, and it throws.</summary>
        public Dialog(Context context, int themeResId)
        {
            if (Android.OS.Looper.MyLooper() == null)
                throw new Java.Lang.RuntimeException($"Can't create handler inside thread {System.Threading.Thread.CurrentThread.ManagedThreadId} that has not called Looper.prepare()");
            Context = context;
            Content = new FrameLayout(context) { Id = Android.Resource.Id.Content };
        }

        public Context Context { get; }

        public Window Window { get; } = new Window();

        internal ViewGroup Content { get; }

        internal string Title { get; set; }

        internal bool Cancelable { get; private set; } = true;

        public bool IsShowing { get; private set; }

        public event EventHandler DismissEvent;

        public void SetContentView(int layoutResID) => SetContentView(Device.Layouts.Inflate(Context, layoutResID));

        public void SetContentView(View view)
        {
            Content.RemoveAllViews();
            if (view != null) Content.AddView(view);
        }

        public View FindViewById(int id) => Content.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => Content.FindViewById<T>(id);

        public void SetTitle(string title) => Title = title;

        public void SetCancelable(bool flag) => Cancelable = flag;

        /// <summary>
        /// The flag is ignored in this stub; Android's dialog, when it is true, cancels itself on a
        /// touch outside its window.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel)
        {
        }

        public virtual void Show()
        {
            if (IsShowing) return;
            IsShowing = true;
            Device.Screen.ShowDialog(this);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            Device.Screen.CloseDialog(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Cancel() => Dismiss();

        /// <summary>
        /// Here hiding dismisses the dialog and raises DismissEvent; Android's Hide only hides the
        /// window, and the dialog stays open and can be shown again.
        /// </summary>
        public void Hide() => Dismiss();

        /// <summary>The buttons the dialog offers, by which (-1 positive, -2 negative, -3 neutral), for the device's screen.</summary>
        internal virtual IReadOnlyDictionary<int, string> Buttons { get; } = new Dictionary<int, string>();

        internal virtual string Message => null;

        internal virtual void PerformButton(int which)
        {
        }
    }

    public class AlertDialog : Dialog
    {
        readonly Dictionary<int, (string text, EventHandler<DialogClickEventArgs> handler, IDialogInterfaceOnClickListener listener)> buttons =
            new Dictionary<int, (string, EventHandler<DialogClickEventArgs>, IDialogInterfaceOnClickListener)>();

        string message;

        protected AlertDialog(Context context) : base(context)
        {
        }

        internal override string Message => message;

        internal override IReadOnlyDictionary<int, string> Buttons
        {
            get
            {
                var texts = new SortedDictionary<int, string>();
                foreach (var b in buttons) texts[b.Key] = b.Value.text;
                return texts;
            }
        }

        public void SetMessage(string message) => this.message = message;

        internal void SetButton(int which, string text, EventHandler<DialogClickEventArgs> handler, IDialogInterfaceOnClickListener listener) =>
            buttons[which] = (text, handler, listener);

        /// <summary>A pressed button calls its handler or listener with its which, then the dialog closes.</summary>
        internal override void PerformButton(int which)
        {
            if (!buttons.TryGetValue(which, out var button)) throw new InvalidOperationException("The dialog has no button " + which);
            button.handler?.Invoke(this, new DialogClickEventArgs(which));
            button.listener?.OnClick(this, which);
            Dismiss();
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog;

            public Builder(Context context)
            {
                dialog = new AlertDialog(context);
            }

            public Builder SetTitle(string title) { dialog.SetTitle(title); return this; }

            public Builder SetTitle(int titleId) => SetTitle(dialog.Context.GetString(titleId));

            public Builder SetMessage(string message) { dialog.SetMessage(message); return this; }

            public Builder SetMessage(int messageId) => SetMessage(dialog.Context.GetString(messageId));

            public Builder SetView(View view) { dialog.SetContentView(view); return this; }

            public Builder SetCustomTitle(View customTitleView)
            {
                // The view goes at the top of the content here, so a later SetView, which clears
                // the content, removes it too; Android keeps a custom title in the dialog's
                // separate title area.
                if (customTitleView != null) dialog.Content.AddView(customTitleView, 0);
                return this;
            }

            public Builder SetCancelable(bool cancelable) { dialog.SetCancelable(cancelable); return this; }

            Builder Button(int which, string text, EventHandler<DialogClickEventArgs> handler, IDialogInterfaceOnClickListener listener)
            {
                dialog.SetButton(which, text, handler, listener);
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogInterface.ButtonPositive, text, handler, null);
            public Builder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) => Button(DialogInterface.ButtonPositive, text, null, listener);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogInterface.ButtonNegative, text, handler, null);
            public Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) => Button(DialogInterface.ButtonNegative, text, null, listener);
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogInterface.ButtonNeutral, text, handler, null);
            public Builder SetNeutralButton(string text, IDialogInterfaceOnClickListener listener) => Button(DialogInterface.ButtonNeutral, text, null, listener);

            /// <summary>
            /// This stub hands back the same dialog on every call; Android's Create builds a new
            /// dialog each time.
            /// </summary>
            public AlertDialog Create() => dialog;

            public AlertDialog Show()
            {
                dialog.Show();
                return dialog;
            }
        }
    }

    /// <summary>A date dialog: "Aceptar" gives the picker's date to the listener.</summary>
    public class DatePickerDialog : AlertDialog
    {
        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int month, int dayOfMonth) : base(context)
        {
            DatePicker = new DatePicker(context);
            DatePicker.UpdateDate(year, month, dayOfMonth);
            SetContentView(DatePicker);
            // The button labels are fixed Spanish strings in this stub; Android takes them from
            // the device's localized resources.
            SetButton(DialogInterface.ButtonPositive, "Aceptar", (s, e) => listener?.OnDateSet(DatePicker, DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth), null);
            SetButton(DialogInterface.ButtonNegative, "Cancelar", null, null);
        }

        public DatePicker DatePicker { get; }

        public interface IOnDateSetListener : Android.Runtime.IJavaObject
        {
            void OnDateSet(DatePicker view, int year, int month, int dayOfMonth);
        }
    }

    /// <summary>A time dialog: "Aceptar" gives the picker's time to the listener.</summary>
    public class TimePickerDialog : AlertDialog
    {
        public TimePickerDialog(Context context, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView) : base(context)
        {
            // is24HourView is ignored in this stub; Android's dialog uses it to pick a 24-hour or
            // AM/PM picker.
            TimePicker = new TimePicker(context) { Hour = hourOfDay, Minute = minute };
            SetContentView(TimePicker);
            SetButton(DialogInterface.ButtonPositive, "Aceptar", (s, e) => listener?.OnTimeSet(TimePicker, TimePicker.Hour, TimePicker.Minute), null);
            SetButton(DialogInterface.ButtonNegative, "Cancelar", null, null);
        }

        internal TimePicker TimePicker { get; }

        public interface IOnTimeSetListener : Android.Runtime.IJavaObject
        {
            void OnTimeSet(TimePicker view, int hourOfDay, int minute);
        }
    }
}
