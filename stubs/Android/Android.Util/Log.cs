// Stand-in of the Android platform (Android.Util.Log): not the real Android API. Writes to the
// device log (standard error) as logcat lines.
using System;

namespace Android.Util
{
    public static class Log
    {
        /// <summary>Debug and info lines are printed only when set (the device program's --verbose).</summary>
        public static bool Verbose { get; set; }

        static int Write(string level, string tag, string message)
        {
            if (Verbose || level == "E" || level == "W") Console.Error.WriteLine($"{level}/{tag}: {message}");
            return 0;
        }

        static string Format(string format, object[] args) => args == null || args.Length == 0 ? format : string.Format(format, args);

        public static int Debug(string tag, string msg) => Write("D", tag, msg);
        public static int Debug(string tag, string format, params object[] args) => Write("D", tag, Format(format, args));
        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Info(string tag, string format, params object[] args) => Write("I", tag, Format(format, args));
        public static int Warn(string tag, string msg) => Write("W", tag, msg);
        public static int Error(string tag, string msg) => Write("E", tag, msg);
        public static int Error(string tag, string format, params object[] args) => Write("E", tag, Format(format, args));
    }
}
