// Stand-in of the Android platform: the device's browser. It opens nothing; it records the
// addresses the app asks it to open. Not part of the real Android API.
using System.Collections.Generic;
using System.Linq;

namespace Device
{
    public static class Urls
    {
        static readonly List<string> opened = new List<string>();
        static int shown;

        public static void Open(string url)
        {
            lock (opened) opened.Add(url);
        }

        /// <summary>Every address opened so far, oldest first.</summary>
        public static IReadOnlyList<string> Opened
        {
            get { lock (opened) return opened.ToList(); }
        }

        /// <summary>The addresses opened since the last call.</summary>
        public static IReadOnlyList<string> TakeNew()
        {
            lock (opened)
            {
                var taken = opened.Skip(shown).ToList();
                shown = opened.Count;
                return taken;
            }
        }
    }
}
