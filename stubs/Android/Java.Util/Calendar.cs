// Stand-in of the Android platform (Java.Util.Calendar): not the real Java bindings.
using System;

namespace Java.Util
{
    public class Calendar : Java.Lang.Object
    {
        Calendar(DateTimeOffset time)
        {
            TimeInMillis = time.ToUnixTimeMilliseconds();
        }

        /// <summary>A calendar set to now.</summary>
        public static Calendar Instance => new Calendar(DateTimeOffset.UtcNow);

        /// <summary>Milliseconds since 1970-01-01 UTC.</summary>
        public long TimeInMillis { get; set; }
    }
}
