// Stand-in of the Android platform (Android.Widget text views): not the real Android API.
// Setting Text raises TextChanged and AfterTextChanged, as Android's text watchers do.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;

namespace Android.Widget
{
    public class TextView : Android.Views.View
    {
        string text = "";

        public TextView(Context context) : base(context)
        {
        }

        public string Text
        {
            get => text;
            set
            {
                string before = text;
                text = value ?? "";
                TextChanged?.Invoke(this, new TextChangedEventArgs(text, 0, before.Length, text.Length));
                AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs());
            }
        }

        public string Hint { get; set; }

        /// <summary>The error shown beside the field; null clears it.</summary>
        public string Error { get; set; }

        public PaintFlags PaintFlags { get; set; }

        public ColorStateList TextColors { get; private set; } = ColorStateList.ValueOf(Color.Black);

        public int TextAppearance { get; private set; }

        public Android.Text.InputTypes InputType { get; set; }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        /// <summary>
        /// The BufferType argument is ignored here and the text is always stored as a plain string;
        /// on Android the type decides whether the view keeps a spannable or editable buffer.
        /// </summary>
        public void SetText(string value, BufferType type) => Text = value;

        /// <summary>
        /// The icon argument is dropped in this stub; Android shows the given drawable beside the
        /// error.
        /// </summary>
        public void SetError(string error, Drawable icon) => Error = error;

        public void SetTextColor(Color color) => TextColors = ColorStateList.ValueOf(color);

        /// <summary>
        /// Only the resource id is recorded here; Android applies the style's text attributes, such
        /// as size and colour, to the view.
        /// </summary>
        public void SetTextAppearance(int resId) => TextAppearance = resId;

        public void SetWidth(int pixels) => Width = pixels;

        public enum BufferType
        {
            Normal = 0,
            Spannable = 1,
            Editable = 2
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }

        /// <summary>
        /// This stub neither moves a cursor nor checks the index, unlike Android, which throws when
        /// the index is past the end of the text.
        /// </summary>
        public void SetSelection(int index)
        {
        }
    }

    public class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context) : base(context)
        {
        }

        public IListAdapter Adapter { get; set; }

        public int Threshold { get; set; } = 2;
    }
}

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(System.Collections.Generic.IEnumerable<char> text, int start, int before, int after)
        {
            Text = text;
            Start = start;
            BeforeCount = before;
            AfterCount = after;
        }

        public System.Collections.Generic.IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
    }

    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        TextVariationPassword = 0x80,
        NumberFlagDecimal = 0x2000
    }
}

namespace Android.Text.Style
{
    public class UnderlineSpan : Java.Lang.Object
    {
    }
}
