// Stand-in of the Android platform (Android.App.PendingIntent): not the real Android API.
// The device keeps every pending intent; two requests for the same kind, request code and intent
// (same action, data and component) give the same one, as Android's do.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.App
{
    public sealed class PendingIntent : Java.Lang.Object
    {
        enum Kind { Activity, Broadcast, Service }

        static readonly List<PendingIntent> live = new List<PendingIntent>();

        readonly Kind kind;
        readonly int requestCode;
        readonly bool oneShot;
        bool canceled;

        PendingIntent(Kind kind, int requestCode, Intent intent, bool oneShot)
        {
            this.kind = kind;
            this.requestCode = requestCode;
            this.oneShot = oneShot;
            Intent = intent;
        }

        /// <summary>The intent it sends (the latest one given with UpdateCurrent).</summary>
        public Intent Intent { get; private set; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(Kind.Activity, requestCode, intent, flags);

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(Kind.Broadcast, requestCode, intent, flags);

        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(Kind.Service, requestCode, intent, flags);

        /// <summary>
        /// Android's match also compares the intents' MIME type, package and categories; this stub
        /// compares only action, data and component type, so intents that differ just in those
        /// still share one pending intent.
        /// </summary>
        static bool SameFilter(Intent a, Intent b) =>
            a.Action == b.Action && a.Data?.ToString() == b.Data?.ToString() && a.Component?.Type == b.Component?.Type;

        static PendingIntent Get(Kind kind, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            lock (live)
            {
                var existing = live.Find(p => p.kind == kind && p.requestCode == requestCode && SameFilter(p.Intent, intent));
                if ((flags & PendingIntentFlags.NoCreate) != 0) return existing;
                if (existing != null && (flags & PendingIntentFlags.CancelCurrent) != 0)
                {
                    existing.Cancel();
                    existing = null;
                }
                if (existing != null)
                {
                    if ((flags & PendingIntentFlags.UpdateCurrent) != 0) existing.Intent = intent;
                    return existing;
                }
                var created = new PendingIntent(kind, requestCode, intent, (flags & PendingIntentFlags.OneShot) != 0);
                live.Add(created);
                return created;
            }
        }

        public void Cancel()
        {
            lock (live)
            {
                canceled = true;
                live.Remove(this);
            }
        }

        /// <summary>Does what the app asked for: sends the broadcast, starts the activity or the service.</summary>
        public void Send()
        {
            if (canceled) throw new CanceledException();
            if (oneShot) Cancel();
            switch (kind)
            {
                case Kind.Broadcast: Device.Broadcasts.Send(Intent); break;
                case Kind.Service: Device.Services.Start(Intent); break;
                default: Application.Context.StartActivity(Intent.AddFlags(ActivityFlags.NewTask)); break;
            }
        }

        public class CanceledException : Java.Lang.Exception
        {
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000,
        NoCreate = 0x20000000,
        CancelCurrent = 0x10000000,
        UpdateCurrent = 0x8000000,
        /// <summary>
        /// Get never reads Immutable or Mutable, so both have no effect in this stub; on Android
        /// they decide whether a sender may fill in the intent.
        /// </summary>
        Immutable = 0x4000000,
        Mutable = 0x2000000
    }
}
