// Stand-in of the Android platform (Android.Views window, display and theme wrapper): not the real Android API.
using System;
using Android.Content;

namespace Android.Views
{
    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper()
        {
        }

        /// <summary>
        /// The theme resource is ignored in this stub, which only wraps the base context, while
        /// Android applies that theme.
        /// </summary>
        public ContextThemeWrapper(Context baseContext, int themeResId) : base(baseContext)
        {
        }
    }

    /// <summary>An activity's or dialog's window: its flags and soft-input mode are kept.</summary>
    public class Window : Java.Lang.Object
    {
        public WindowManagerFlags Flags { get; private set; }

        public SoftInput SoftInputMode { get; private set; }

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;

        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;

        public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;
    }

    public interface IWindowManager : Android.Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    /// <summary>The device's screen: 1080 x 1920 pixels at 420 dpi.</summary>
    public class Display : Java.Lang.Object
    {
        public const int WidthPixels = 1080, HeightPixels = 1920;

        public void GetRealSize(Android.Graphics.Point outSize)
        {
            outSize.X = WidthPixels;
            outSize.Y = HeightPixels;
        }

        /// <summary>
        /// Android's GetSize leaves out system decorations such as the navigation bar, but this
        /// stub gives the full real size.
        /// </summary>
        public void GetSize(Android.Graphics.Point outSize) => GetRealSize(outSize);
    }

    sealed class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    public enum WindowFeatures
    {
        NoTitle = 1
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 0x80,
        Fullscreen = 0x400
    }

    [Flags]
    public enum SoftInput
    {
        StateUnspecified = 0,
        StateHidden = 2,
        StateAlwaysHidden = 3,
        StateVisible = 4,
        AdjustResize = 0x10,
        AdjustPan = 0x20
    }
}

namespace Android.Views.Animations
{
    public class AnimationUtils : Java.Lang.Object
    {
    }
}

namespace Android.Views.InputMethods
{
    public class InputMethodManager : Java.Lang.Object
    {
    }
}

namespace Android.Animation
{
    public class ValueAnimator : Java.Lang.Object
    {
    }
}
