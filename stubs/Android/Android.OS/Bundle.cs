// Stand-in of the Android platform (Android.OS.Bundle): not the real Android API.
using System.Collections.Generic;

namespace Android.OS
{
    public interface IParcelable : Android.Runtime.IJavaObject
    {
    }

    public abstract class BaseBundle : Java.Lang.Object
    {
        /// <summary>The values kept by key.</summary>
        public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();

        public bool ContainsKey(string key) => Values.ContainsKey(key);

        public ICollection<string> KeySet() => Values.Keys;

        public void PutString(string key, string value) => Values[key] = value;
        public void PutInt(string key, int value) => Values[key] = value;
        public void PutBoolean(string key, bool value) => Values[key] = value;
        public void PutLong(string key, long value) => Values[key] = value;

        public string GetString(string key) => Values.TryGetValue(key, out var v) ? v as string : null;
        public int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public bool GetBoolean(string key, bool defaultValue = false) => Values.TryGetValue(key, out var v) && v is bool b ? b : defaultValue;
        public long GetLong(string key, long defaultValue = 0) => Values.TryGetValue(key, out var v) && v is long l ? l : defaultValue;
    }

    public sealed class Bundle : BaseBundle, IParcelable
    {
        public Bundle()
        {
        }
    }
}
