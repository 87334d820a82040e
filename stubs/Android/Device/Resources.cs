// Stand-in of the Android platform: the device's resource registry. Each assembly with Android
// resources carries its generated Resource class (ids as const ints) and its Resources/ files
// embedded as Resources/<kind>/<file>; ids of different assemblies may collide, so the calling
// assembly's ids are looked up first, then the app's. Not part of the real Android API.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Device
{
    public static class Resources
    {
        internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        static readonly List<Table> tables = new List<Table>();
        static readonly HashSet<Assembly> scanned = new HashSet<Assembly>();
        static Table app;

        /// <summary>The app's assembly: its resources and manifest win over the others'.</summary>
        public static Assembly App => app?.Assembly;

        public static void RegisterApp(Assembly assembly)
        {
            lock (tables) app = Register(assembly) ?? throw new ArgumentException(assembly.GetName().Name + " has no Android resources");
        }

        static Table Register(Assembly assembly)
        {
            scanned.Add(assembly);
            var table = tables.Find(t => t.Assembly == assembly);
            if (table != null) return table;
            if (!assembly.IsDynamic && assembly.GetManifestResourceNames().Any(n => n.StartsWith("Resources/")))
            {
                var type = assembly.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedTypes().Length > 0);
                if (type != null) tables.Add(table = new Table(assembly, type));
            }
            return table;
        }

        /// <summary>The tables, the app's first; assemblies loaded since the last look are read on the way.</summary>
        static IEnumerable<Table> All()
        {
            lock (tables)
            {
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                    if (!scanned.Contains(assembly)) Register(assembly);
                var all = new List<Table>(tables);
                if (app != null) { all.Remove(app); all.Insert(0, app); }
                return all;
            }
        }

        /// <summary>The table that names the id: the calling assembly's first (a library's ids are its own), then the app's, then the others'.</summary>
        internal static Table Owner(string kind, int id)
        {
            var all = All().ToList();
            var caller = new StackTrace().GetFrames().Select(f => f.GetMethod()?.DeclaringType?.Assembly)
                .FirstOrDefault(a => a != null && a != typeof(Resources).Assembly);
            var own = all.Find(t => t.Assembly == caller);
            if (own != null) { all.Remove(own); all.Insert(0, own); }
            return all.FirstOrDefault(t => t.Name(kind, id) != null);
        }

        /// <summary>The name of a resource id of the given kind (Id, Layout, String, Drawable ...), or null.</summary>
        public static string Name(string kind, int id) => Owner(kind, id)?.Name(kind, id);

        public static string GetString(int id)
        {
            var table = Owner("String", id) ?? throw NotFound("String", id);
            return table.Value("string", table.Name("String", id)) ?? throw NotFound("String", id);
        }

        public static int GetColor(int id)
        {
            var table = Owner("Color", id) ?? throw NotFound("Color", id);
            return table.Color(table.Value("color", table.Name("Color", id)) ?? throw NotFound("Color", id));
        }

        /// <summary>The bytes of a drawable's file, or null when no drawable has that id.</summary>
        public static byte[] Drawable(int id)
        {
            var table = Owner("Drawable", id);
            return table?.File("drawable", table.Name("Drawable", id));
        }

        internal static (Table table, XElement root) Xml(string kind, int id)
        {
            var table = Owner(kind, id) ?? throw NotFound(kind, id);
            var bytes = table.File(kind.ToLowerInvariant(), table.Name(kind, id)) ?? throw NotFound(kind, id);
            using (var stream = new MemoryStream(bytes)) return (table, XDocument.Load(stream).Root);
        }

        /// <summary>An attribute of the app's manifest (android:versionName ...), or of its manifest element (package).</summary>
        public static string ManifestAttribute(string name)
        {
            All();
            using (var stream = App?.GetManifestResourceStream("AndroidManifest.xml"))
            {
                if (stream == null) return null;
                var root = XDocument.Load(stream).Root;
                return (string)root.Attribute(AndroidNs + name) ?? (string)root.Attribute(name);
            }
        }

        static Exception NotFound(string kind, int id) =>
            new Android.Content.Res.Resources.NotFoundException($"{kind} resource ID #0x{id:x}");

        /// <summary>One assembly's resources: its Resource class and its embedded files.</summary>
        internal sealed class Table
        {
            readonly Dictionary<string, Dictionary<string, int>> ids = new Dictionary<string, Dictionary<string, int>>();
            readonly Dictionary<(string, int), string> names = new Dictionary<(string, int), string>();
            readonly Dictionary<string, string> files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, string> values;

            public Table(Assembly assembly, Type resource)
            {
                Assembly = assembly;
                foreach (var nested in resource.GetNestedTypes())
                {
                    var byName = ids[nested.Name] = new Dictionary<string, int>();
                    foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                    {
                        int value = (int)field.GetValue(null);
                        byName[field.Name] = value;
                        names[(nested.Name, value)] = field.Name;
                    }
                }
                foreach (var name in assembly.GetManifestResourceNames().Where(n => n.StartsWith("Resources/")))
                {
                    var parts = name.Split('/');
                    if (parts.Length == 3) files[parts[1].Split('-')[0] + "/" + Path.GetFileNameWithoutExtension(parts[2])] = name;
                }
            }

            public Assembly Assembly { get; }

            public string Name(string kind, int id) => names.TryGetValue((kind, id), out var name) ? name : null;

            /// <summary>The id of an XML reference's name (dots become underscores, as in the C# class).</summary>
            public int Id(string kind, string name)
            {
                if (!ids.TryGetValue(kind, out var byName)) return 0;
                name = name.Replace('.', '_');
                if (byName.TryGetValue(name, out int id)) return id;
                return byName.FirstOrDefault(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)).Value;
            }

            public byte[] File(string folder, string name)
            {
                if (name == null || !files.TryGetValue(folder + "/" + name, out var resource)) return null;
                using (var stream = Assembly.GetManifestResourceStream(resource))
                using (var copy = new MemoryStream())
                {
                    stream.CopyTo(copy);
                    return copy.ToArray();
                }
            }

            /// <summary>A value of values/*.xml (string, color ...), references followed, strings unescaped as aapt does.</summary>
            public string Value(string type, string name)
            {
                if (values == null)
                {
                    var read = new Dictionary<string, string>();
                    foreach (var entry in files.Where(f => f.Key.StartsWith("values/")))
                        using (var stream = Assembly.GetManifestResourceStream(entry.Value))
                            foreach (var element in XDocument.Load(stream).Root.Elements())
                                read[element.Name.LocalName + "/" + (string)element.Attribute("name")] = element.Value;
                    values = read;
                }
                if (name == null || !values.TryGetValue(type + "/" + name, out var value)) return null;
                return type == "string" ? Unescape(value) : Resolve(value);
            }

            /// <summary>A literal, or the value an @kind/name reference names.</summary>
            public string Resolve(string value)
            {
                var reference = Reference(value);
                if (reference == null) return value;
                return Value(reference.Value.kind.ToLowerInvariant(), reference.Value.name.Replace('.', '_')) ?? value;
            }

            public int Color(string value)
            {
                value = Resolve(value);
                if (value.Length == 4 || value.Length == 5)
                    value = "#" + string.Concat(value.Substring(1).Select(c => new string(c, 2)));
                return Android.Graphics.Color.ParseColor(value);
            }

            static string Unescape(string value)
            {
                var text = new StringBuilder();
                bool quoted = false;
                for (int i = 0; i < value.Length; i++)
                {
                    char c = value[i];
                    if (c == '"') { quoted = !quoted; continue; }
                    if (c == '\\' && i + 1 < value.Length)
                    {
                        char n = value[++i];
                        text.Append(n == 'n' ? '\n' : n == 't' ? '\t' : n);
                        continue;
                    }
                    if (!quoted && char.IsWhiteSpace(c))
                    {
                        if (text.Length == 0 || text[text.Length - 1] != ' ') text.Append(' ');
                        continue;
                    }
                    text.Append(c);
                }
                return quoted ? text.ToString() : text.ToString().Trim();
            }
        }

        static readonly Regex referencePattern = new Regex(@"^@\+?(android:)?([a-z]+)/(.+)$");

        /// <summary>The kind (as in the C# class: Id, String ...) and name of an @kind/name reference; null for a literal.</summary>
        internal static (bool framework, string kind, string name)? Reference(string value)
        {
            var match = value == null ? null : referencePattern.Match(value);
            if (match == null || !match.Success) return null;
            string kind = match.Groups[2].Value;
            return (match.Groups[1].Success, char.ToUpperInvariant(kind[0]) + kind.Substring(1), match.Groups[3].Value);
        }
    }
}
