// Stand-in of the Android platform (Android.Content.ISharedPreferences): not the real Android API.
// Each store is kept as an XML file in the device's data folder, as Android keeps shared_prefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android.Content
{
    public interface ISharedPreferences : IDisposable
    {
        IDictionary<string, object> All { get; }
        bool Contains(string key);
        string GetString(string key, string defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        float GetFloat(string key, float defValue);
        bool GetBoolean(string key, bool defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor : IDisposable
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor Remove(string key);
        ISharedPreferencesEditor Clear();
        void Apply();
        bool Commit();
    }

    sealed class SharedPreferencesFile : Java.Lang.Object, ISharedPreferences
    {
        readonly string path;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public SharedPreferencesFile(string path)
        {
            this.path = path;
            if (!File.Exists(path)) return;
            foreach (var element in XDocument.Load(path).Root.Elements())
            {
                string key = (string)element.Attribute("name") ?? "";
                string value = (string)element.Attribute("value") ?? element.Value;
                switch (element.Name.LocalName)
                {
                    case "int": values[key] = int.Parse(value); break;
                    case "long": values[key] = long.Parse(value); break;
                    case "float": values[key] = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture); break;
                    case "boolean": values[key] = bool.Parse(value); break;
                    default: values[key] = value; break;
                }
            }
        }

        public IDictionary<string, object> All { get { lock (values) return new Dictionary<string, object>(values); } }

        public bool Contains(string key) { lock (values) return values.ContainsKey(key); }

        T Read<T>(string key, T defValue)
        {
            lock (values)
            {
                if (!values.TryGetValue(key, out var value)) return defValue;
                if (value is T typed) return typed;
                // On a type mismatch this throws .NET InvalidCastException, where Android throws
                // java.lang.ClassCastException, so a catch of Java.Lang.ClassCastException does
                // not see it.
                throw new InvalidCastException($"Key {key} holds a {value.GetType().Name}, not a {typeof(T).Name}");
            }
        }

        public string GetString(string key, string defValue) => Read(key, defValue);
        public int GetInt(string key, int defValue) => Read(key, defValue);
        public long GetLong(string key, long defValue) => Read(key, defValue);
        public float GetFloat(string key, float defValue) => Read(key, defValue);
        public bool GetBoolean(string key, bool defValue) => Read(key, defValue);

        public ISharedPreferencesEditor Edit() => new Editor(this);

        void Save(Dictionary<string, object> changes, bool clear)
        {
            lock (values)
            {
                if (clear) values.Clear();
                foreach (var change in changes)
                {
                    if (change.Value == null) values.Remove(change.Key);
                    else values[change.Key] = change.Value;
                }
                var root = new XElement("map", values.Select(v => new XElement(
                    v.Value is int ? "int" : v.Value is long ? "long" : v.Value is float ? "float" : v.Value is bool ? "boolean" : "string",
                    new XAttribute("name", v.Key),
                    v.Value is string s ? (object)s : new XAttribute("value", Convert.ToString(v.Value, System.Globalization.CultureInfo.InvariantCulture)))));
                string temp = path + ".tmp";
                new XDocument(root).Save(temp);
                if (File.Exists(path)) File.Delete(path);
                File.Move(temp, path);
            }
        }

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferencesFile owner;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            bool clear;

            public Editor(SharedPreferencesFile owner)
            {
                this.owner = owner;
            }

            ISharedPreferencesEditor Put(string key, object value)
            {
                changes[key ?? ""] = value;
                return this;
            }

            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor Remove(string key) => Put(key, null);

            public ISharedPreferencesEditor Clear()
            {
                clear = true;
                return this;
            }

            /// <summary>
            /// Writes the file before returning. Android's Apply updates memory at once and writes
            /// to disk in the background.
            /// </summary>
            public void Apply() => Commit();

            public bool Commit()
            {
                owner.Save(changes, clear);
                changes.Clear();
                clear = false;
                // Only true comes back, because a failed write throws out of Save. Android's
                // Commit returns false instead.
                return true;
            }
        }
    }
}
