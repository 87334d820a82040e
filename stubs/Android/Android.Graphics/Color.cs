// Stand-in of the Android platform (Android.Graphics.Color): not the real Android API.
// A colour is an ARGB value; it converts to the packed int as Xamarin's Color does.
using System;
using System.Globalization;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public Color(byte r, byte g, byte b, byte a = 255)
        {
            argb = (a << 24) | (r << 16) | (g << 8) | b;
        }

        public int ToArgb() => argb;

        public byte A => (byte)(argb >> 24);
        public byte R => (byte)(argb >> 16);
        public byte G => (byte)(argb >> 8);
        public byte B => (byte)argb;

        public static implicit operator int(Color color) => color.argb;

        /// <summary>"#RRGGBB" or "#AARRGGBB", or a colour name, as Android's Color.parseColor.</summary>
        public static Color ParseColor(string colorString)
        {
            // A null or empty string, a bad length and an unknown name throw
            // System.ArgumentException here. Bad hex digits throw FormatException. Xamarin's
            // Color.ParseColor raises Java.Lang.IllegalArgumentException in these cases.
            if (string.IsNullOrEmpty(colorString)) throw new ArgumentException("Unknown color");
            if (colorString[0] == '#')
            {
                if (colorString.Length != 7 && colorString.Length != 9) throw new ArgumentException("Unknown color");
                long value = long.Parse(colorString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                if (colorString.Length == 7) value |= 0xFF000000L;
                return new Color(unchecked((int)value));
            }
            // Only these names are known in this stub; others that Android's parseColor accepts,
            // such as cyan, magenta or yellow, fall to the default and throw.
            switch (colorString.ToLowerInvariant())
            {
                case "black": return Black;
                case "white": return White;
                case "red": return Red;
                case "green": return new Color(unchecked((int)0xFF00FF00));
                case "blue": return new Color(unchecked((int)0xFF0000FF));
                case "gray": case "grey": return Gray;
                case "transparent": return Transparent;
                default: throw new ArgumentException("Unknown color");
            }
        }

        public static Color Transparent => new Color(0);
        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Red => new Color(unchecked((int)0xFFFF0000));
        public static Color Gray => new Color(unchecked((int)0xFF808080));
        public static Color DarkOliveGreen => new Color(unchecked((int)0xFF556B2F));
        public static Color ForestGreen => new Color(unchecked((int)0xFF228B22));
        public static Color DeepSkyBlue => new Color(unchecked((int)0xFF00BFFF));
        public static Color DodgerBlue => new Color(unchecked((int)0xFF1E90FF));

        public override string ToString() => "#" + ((uint)argb).ToString("X8", CultureInfo.InvariantCulture);
    }

    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
        UnderlineText = 8,
        StrikeThruText = 16
    }

    public class Point : Java.Lang.Object
    {
        public Point()
        {
        }

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; set; }

        public int Y { get; set; }
    }

    public class Path : Java.Lang.Object
    {
    }
}
