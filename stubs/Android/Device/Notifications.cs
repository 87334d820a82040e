// Stand-in of the Android platform: the device's status bar. It keeps the notifications the app
// posts (and those of its foreground services), shows each new one on the screen's next print, and
// lets them, or their action buttons, be tapped.
// Not part of the real Android API.
using System.Collections.Generic;
using System.Linq;
using Android.App;

namespace Device
{
    public static class Notifications
    {
        static readonly List<Notification> active = new List<Notification>();
        static readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();
        static readonly Dictionary<Service, int> foreground = new Dictionary<Service, int>();

        /// <summary>The notifications shown now, oldest first.</summary>
        public static IReadOnlyList<Notification> Active
        {
            get { lock (active) return active.ToList(); }
        }

        public static Notification Find(int id)
        {
            lock (active) return active.FirstOrDefault(n => n.Id == id);
        }

        /// <summary>Posts (or replaces) the notification; from Android 8 on, one whose channel was never created is not shown.</summary>
        internal static void Notify(int id, Notification notification)
        {
            lock (active)
            {
                if (State.SdkInt >= 26 && (notification.ChannelId == null || !channels.ContainsKey(notification.ChannelId)))
                {
                    Android.Util.Log.Error("NotificationService", "No Channel found for notification " + id + ", channel " + notification.ChannelId);
                    return;
                }
                Show(id, notification);
            }
        }

        static void Show(int id, Notification notification)
        {
            notification.Id = id;
            active.RemoveAll(n => n.Id == id);
            active.Add(notification);
            var actions = notification.Actions.Count == 0 ? "" : " (" + string.Join(" | ", notification.Actions.Select(a => a.Title)) + ")";
            Screen.Record("notification", $"[{id}] {notification.Title}: {notification.BigText ?? notification.Text}{actions}");
        }

        internal static void Cancel(int id)
        {
            lock (active) active.RemoveAll(n => n.Id == id);
        }

        internal static void CreateChannel(NotificationChannel channel)
        {
            lock (active)
                if (!channels.ContainsKey(channel.Id)) channels[channel.Id] = channel;
        }

        internal static void StartForeground(Service service, int id, Notification notification)
        {
            lock (active)
            {
                foreground[service] = id;
                Show(id, notification);
            }
        }

        internal static void StopForeground(Service service, bool removeNotification)
        {
            lock (active)
            {
                if (!foreground.TryGetValue(service, out var id)) return;
                foreground.Remove(service);
                if (removeNotification) active.RemoveAll(n => n.Id == id);
            }
        }

        /// <summary>Taps the notification: sends its content intent; an auto-cancel one goes away. False when no such notification is shown.</summary>
        public static bool Tap(int id)
        {
            var notification = Find(id);
            if (notification == null) return false;
            if (notification.AutoCancel) Cancel(id);
            notification.ContentIntent?.Send();
            return true;
        }

        /// <summary>Taps the action button with this title on the notification: sends its intent. False when there is no such button.</summary>
        public static bool TapAction(int id, string actionTitle)
        {
            var action = Find(id)?.Actions.FirstOrDefault(a => a.Title == actionTitle);
            if (action == null) return false;
            action.ActionIntent?.Send();
            return true;
        }

        internal static void Reset()
        {
            lock (active) active.Clear();
            lock (channels) channels.Clear();
            lock (foreground) foreground.Clear();
        }
    }
}
