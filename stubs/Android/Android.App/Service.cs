// Stand-in of the Android platform (Android.App.Service and its attributes): not the real Android API.
// The device's service manager (Device.Services) calls the lifecycle on the main thread.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    public abstract class Service : ContextWrapper
    {
        protected Service() : base(Application.Context)
        {
        }

        public virtual void OnCreate()
        {
        }

        public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

        public abstract IBinder OnBind(Intent intent);

        public virtual bool OnUnbind(Intent intent) => false;

        public virtual void OnRebind(Intent intent)
        {
        }

        public virtual void OnDestroy()
        {
        }

        /// <summary>Makes the service a foreground one: its notification is posted (and recorded) while it lasts.</summary>
        public void StartForeground(int id, Notification notification) => Device.Notifications.StartForeground(this, id, notification);

        /// <summary>
        /// The service type is ignored in this stub; Android uses it for the foreground service and
        /// checks it against the types the manifest declares.
        /// </summary>
        public void StartForeground(int id, Notification notification, [GeneratedEnum] Android.Content.PM.ForegroundService foregroundServiceType) => StartForeground(id, notification);

        public void StopForeground(bool removeNotification) => Device.Notifications.StopForeground(this, removeNotification);

        public void StopSelf() => Device.Services.StopSelf(this);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }

        public bool Enabled { get; set; }

        public bool Exported { get; set; }

        public string Permission { get; set; }

        public Android.Content.PM.ForegroundService ForegroundServiceType { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }

        public string[] Categories { get; set; }
    }

    public enum StartCommandResult
    {
        StickyCompatibility = 0,
        Sticky = 1,
        NotSticky = 2,
        RedeliverIntent = 3
    }

    [Flags]
    public enum StartCommandFlags
    {
        Redelivery = 1,
        Retry = 2
    }
}
