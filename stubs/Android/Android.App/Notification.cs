// Stand-in of the Android platform (Android.App.Notification, NotificationManager,
// NotificationChannel): not the real Android API. Posted notifications are kept by the device
// (Device.Notifications) so that they can be shown and tapped.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.App
{
    public class Notification : Java.Lang.Object
    {
        internal Notification()
        {
        }

        /// <summary>The pre-API 11 constructor; kept only so that old code compiles.</summary>
        [Obsolete("Use Notification.Builder")]
        public Notification(int icon, string tickerText)
        {
            // The ticker text is dropped in this stub; Android's constructor keeps it as the
            // notification's ticker text.
            Icon = icon;
        }

        /// <summary>Pre-API 23; does nothing.</summary>
        [Obsolete("Use Notification.Builder")]
        public void SetLatestEventInfo(Context context, string contentTitle, string contentText, PendingIntent contentIntent)
        {
        }

        public int Icon { get; internal set; }

        public PendingIntent ContentIntent { get; internal set; }

        public string ChannelId { get; internal set; }

        public IList<Action> Actions { get; } = new List<Action>();

        /// <summary>The id it was posted with (as the status bar keeps it).</summary>
        public int Id { get; internal set; }

        public string Title { get; internal set; }

        public string Text { get; internal set; }

        /// <summary>The expanded (big text) style's title and text, when it has one.</summary>
        public string BigTitle { get; internal set; }

        public string BigText { get; internal set; }

        public bool Ongoing { get; internal set; }

        public bool AutoCancel { get; internal set; }

        public int Priority { get; internal set; }

        public class Action : Java.Lang.Object
        {
            internal Action(int icon, string title, PendingIntent intent)
            {
                Icon = icon;
                Title = title;
                ActionIntent = intent;
            }

            public int Icon { get; }

            public string Title { get; }

            public PendingIntent ActionIntent { get; }

            public class Builder : Java.Lang.Object
            {
                readonly Action action;

                public Builder(int icon, string title, PendingIntent intent)
                {
                    action = new Action(icon, title, intent);
                }

                public Action Build() => action;
            }
        }

        public class Builder : Java.Lang.Object
        {
            readonly Notification notification = new Notification();

            public Builder(Context context, string channelId)
            {
                notification.ChannelId = channelId;
            }

            public Builder SetContentTitle(string title) { notification.Title = title; return this; }

            public Builder SetContentText(string text) { notification.Text = text; return this; }

            public Builder SetSmallIcon(int icon) { notification.Icon = icon; return this; }

            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }

            public Builder SetOngoing(bool ongoing) { notification.Ongoing = ongoing; return this; }

            /// <summary>
            /// Every call returns the same notification here, so later builder calls change one
            /// already built; Android's Build makes a new notification each time.
            /// </summary>
            public Notification Build() => notification;
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        internal NotificationManager()
        {
        }

        public void Notify(int id, Notification notification) => Device.Notifications.Notify(id, notification);

        public void Cancel(int id) => Device.Notifications.Cancel(id);

        public void CreateNotificationChannel(NotificationChannel channel) => Device.Notifications.CreateChannel(channel);
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }

        public string Name { get; }

        public NotificationImportance Importance { get; }

        public string Description { get; set; }
    }

    public enum NotificationImportance
    {
        Default = 3,
        High = 4,
        Max = 5
    }
}
