// Stand-in of the Android platform (Android.Views.View): not the real Android API.
// A view keeps its state (id, tag, visibility, enabled, focus, background) and raises its events
// when the device taps it.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public const int NoId = -1;

        static int generatedId;

        public View(Context context)
        {
            Context = context;
        }

        /// <summary>A fresh id for a view made in code (Android's View.generateViewId).</summary>
        public static int GenerateViewId() => System.Threading.Interlocked.Increment(ref generatedId);

        public Context Context { get; }

        public virtual int Id { get; set; } = NoId;

        public Java.Lang.Object Tag { get; set; }

        public ViewGroup Parent { get; internal set; }

        public virtual ViewStates Visibility { get; set; } = ViewStates.Visible;

        public virtual bool Enabled { get; set; } = true;

        public bool Activated { get; set; }

        public bool Clickable { get; set; } = true;

        public bool Selected { get; set; }

        public float Alpha { get; set; } = 1;

        public float TranslationX { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public int Bottom { get; set; }

        public string TooltipText { get; set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public Drawable Background { get; set; }

        /// <summary>The drawable resource last set as background (0 when none).</summary>
        public int BackgroundResource { get; private set; }

        public ColorStateList BackgroundTintList { get; set; }

        public bool IsFocused => Device.Screen.Focused == this;

        public event EventHandler Click;

        public event EventHandler<LongClickEventArgs> LongClick;

        public void SetBackgroundResource(int resid)
        {
            BackgroundResource = resid;
            Background = resid == 0 ? null : new ResourceDrawable(resid);
        }

        public virtual void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);

        /// <summary>
        /// Padding is dropped in this stub: all four values are ignored and nothing records them,
        /// while Android stores them as the view's padding.
        /// </summary>
        public void SetPadding(int left, int top, int right, int bottom)
        {
        }

        /// <summary>
        /// Android also refuses focus to a view that is not focusable, but this stub hands focus to
        /// any visible, enabled view.
        /// </summary>
        public bool RequestFocus()
        {
            if (Visibility != ViewStates.Visible || !Enabled) return false;
            Device.Screen.Focused = this;
            return true;
        }

        public void ClearFocus()
        {
            if (IsFocused) Device.Screen.Focused = null;
        }

        public bool Post(Action action)
        {
            Device.MainThread.Post(action);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Device.MainThread.PostDelayed(action, delayMillis);
            return true;
        }

        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);

        public View FindViewById(int id) => FindViewTraversal(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewTraversal(id);

        internal virtual View FindViewTraversal(int id) => id == Id ? this : null;

        /// <summary>A tap: raises Click when the view is enabled and someone listens, as Android's performClick.</summary>
        public virtual bool PerformClick()
        {
            var handler = Click;
            // Android's performClick calls the listener even on a disabled view, but this stub
            // returns false for a disabled one without raising Click.
            if (!Enabled || handler == null) return false;
            handler(this, EventArgs.Empty);
            return true;
        }

        public virtual bool PerformLongClick()
        {
            var handler = LongClick;
            if (!Enabled || handler == null) return false;
            var args = new LongClickEventArgs(true);
            handler(this, args);
            return args.Handled;
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }
    }

    /// <summary>Animations end at once: the values are set when Start is called.</summary>
    public class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View view;
        float? alpha, translationX;

        internal ViewPropertyAnimator(View view)
        {
            this.view = view;
        }

        public ViewPropertyAnimator Alpha(float value) { alpha = value; return this; }

        public ViewPropertyAnimator TranslationX(float value) { translationX = value; return this; }

        public ViewPropertyAnimator SetDuration(long duration) => this;

        public void Start()
        {
            if (alpha.HasValue) view.Alpha = alpha.Value;
            if (translationX.HasValue) view.TranslationX = translationX.Value;
        }
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }
}
