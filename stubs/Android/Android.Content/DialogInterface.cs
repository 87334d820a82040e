// Stand-in of the Android platform (Android.Content dialog interfaces): not the real Android API.
using System;

namespace Android.Content
{
    public interface IDialogInterface : Android.Runtime.IJavaObject
    {
        void Cancel();
        void Dismiss();
    }

    public interface IDialogInterfaceOnClickListener : Android.Runtime.IJavaObject
    {
        void OnClick(IDialogInterface dialog, int which);
    }

    public interface IDialogInterfaceOnDismissListener : Android.Runtime.IJavaObject
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public abstract class DialogInterface : Java.Lang.Object
    {
        public const int ButtonPositive = -1;
        public const int ButtonNegative = -2;
        public const int ButtonNeutral = -3;
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }
}
