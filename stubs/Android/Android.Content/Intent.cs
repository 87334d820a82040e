// Stand-in of the Android platform (Android.Content.Intent, IntentFilter, ComponentName): not the real Android API.
using System;
using System.Collections.Generic;

namespace Android.Content
{
    public partial class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionBatteryChanged = "android.intent.action.BATTERY_CHANGED";

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        /// <summary>An explicit intent: the component is the class to start.</summary>
        public Intent(Context packageContext, Type type)
        {
            Component = new ComponentName(packageContext, Java.Lang.Class.FromType(type));
        }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public ComponentName Component { get; set; }

        public ActivityFlags Flags { get; set; }

        /// <summary>The extras put so far, by key (null while none is put, as Android's).</summary>
        public Android.OS.Bundle Extras { get; private set; }

        public Intent SetAction(string action) { Action = action; return this; }

        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }

        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }

        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

        Intent Put(string key, object value)
        {
            (Extras ?? (Extras = new Android.OS.Bundle())).Values[key] = value;
            return this;
        }

        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, int value) => Put(name, value);
        public Intent PutExtra(string name, long value) => Put(name, value);
        public Intent PutExtra(string name, bool value) => Put(name, value);
        public Intent PutExtra(string name, double value) => Put(name, value);
        public Intent PutExtra(string name, Android.OS.IParcelable value) => Put(name, value);

        T Get<T>(string name, T defaultValue) => Extras != null && Extras.Values.TryGetValue(name, out var v) && v is T t ? t : defaultValue;

        public string GetStringExtra(string name) => Get<string>(name, null);
        public int GetIntExtra(string name, int defaultValue) => Get(name, defaultValue);
        public long GetLongExtra(string name, long defaultValue) => Get(name, defaultValue);
        public bool GetBooleanExtra(string name, bool defaultValue) => Get(name, defaultValue);
        public double GetDoubleExtra(string name, double defaultValue) => Get(name, defaultValue);
        public Java.Lang.Object GetParcelableExtra(string name) => Get<Java.Lang.Object>(name, null);
        public bool HasExtra(string name) => Extras != null && Extras.Values.ContainsKey(name);
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter()
        {
        }

        public IntentFilter(string action)
        {
            AddAction(action);
        }

        public List<string> Actions { get; } = new List<string>();

        public void AddAction(string action) => Actions.Add(action);

        /// <summary>
        /// Only the action is compared here, while Android's filter matching also checks categories
        /// and data. An intent whose action is null matches no filter in this stub.
        /// </summary>
        public bool Matches(Intent intent) => intent?.Action != null && Actions.Contains(intent.Action);
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(Context context, Java.Lang.Class cls)
        {
            PackageName = context?.PackageName;
            Type = cls.Type;
        }

        public ComponentName(Context context, Type type) : this(context, Java.Lang.Class.FromType(type))
        {
        }

        public string PackageName { get; }

        /// <summary>The .NET class the component names.</summary>
        public Type Type { get; }

        /// <summary>
        /// Gives the .NET full name of the type, where Android reports the Java class name.
        /// </summary>
        public string ClassName => Type.FullName;
    }

    [Flags]
    public enum ActivityFlags
    {
        SingleTop = 0x20000000,
        NewTask = 0x10000000,
        ClearTop = 0x4000000,
        NoHistory = 0x40000000,
        ClearTask = 0x8000,
        ReorderToFront = 0x20000
    }
}
