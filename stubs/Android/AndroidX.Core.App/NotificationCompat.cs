// Stand-in of AndroidX (AndroidX.Core.App.NotificationCompat): not the real library. Builds the
// platform Notification that the device's status bar keeps.
using Android.App;
using Android.Content;

namespace AndroidX.Core.App
{
    public class NotificationCompat : Java.Lang.Object
    {
        public const int PriorityMax = 2;

        public abstract class Style : Java.Lang.Object
        {
            internal abstract void Apply(Notification notification);
        }

        public class BigTextStyle : Style
        {
            string title;
            string text;

            public BigTextStyle()
            {
            }

            public BigTextStyle BigText(string cs) { text = cs; return this; }

            public BigTextStyle SetBigContentTitle(string title) { this.title = title; return this; }

            internal override void Apply(Notification notification)
            {
                notification.BigTitle = title;
                notification.BigText = text;
            }
        }

        public class Builder : Java.Lang.Object
        {
            readonly Notification notification = new Notification();
            Style style;

            public Builder(Context context)
            {
            }

            public Builder(Context context, string channelId)
            {
                notification.ChannelId = channelId;
            }

            public Builder SetChannelId(string channelId) { notification.ChannelId = channelId; return this; }

            public Builder SetContentTitle(string title) { notification.Title = title; return this; }

            public Builder SetContentText(string text) { notification.Text = text; return this; }

            public Builder SetSmallIcon(int icon) { notification.Icon = icon; return this; }

            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }

            public Builder SetAutoCancel(bool autoCancel) { notification.AutoCancel = autoCancel; return this; }

            public Builder SetPriority(int priority) { notification.Priority = priority; return this; }

            public Builder SetStyle(Style style) { this.style = style; return this; }

            public Builder AddAction(int icon, string title, PendingIntent intent)
            {
                notification.Actions.Add(new Notification.Action.Builder(icon, title, intent).Build());
                return this;
            }

            /// <summary>
            /// Each call applies the style to the same Notification instance and returns it, so
            /// setters called afterwards change notifications already built; Android's Build
            /// creates a new Notification each time.
            /// </summary>
            public Notification Build()
            {
                style?.Apply(notification);
                return notification;
            }
        }
    }
}
