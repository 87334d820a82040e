// Stand-in of the Android platform (Android.Net.Uri): not the real Android API.
namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        public static Uri Parse(string uriString) => new StringUri(uriString);

        public static Uri FromFile(Java.IO.File file) => new StringUri("file://" + file.AbsolutePath);

        public abstract string Scheme { get; }

        public abstract string Path { get; }

        sealed class StringUri : Uri
        {
            readonly string value;

            public StringUri(string value)
            {
                this.value = value;
            }

            public override string Scheme
            {
                get
                {
                    int colon = value?.IndexOf(':') ?? -1;
                    return colon > 0 ? value.Substring(0, colon) : null;
                }
            }

            public override string Path
            {
                get
                {
                    if (value == null) return null;
                    string rest = Scheme == null ? value : value.Substring(Scheme.Length + 1);
                    if (rest.StartsWith("//"))
                    {
                        int slash = rest.IndexOf('/', 2);
                        rest = slash < 0 ? "" : rest.Substring(slash);
                    }
                    int query = rest.IndexOfAny(new[] { '?', '#' });
                    // The path comes back as written, with percent escapes left in, where
                    // Android's getPath decodes them.
                    return query < 0 ? rest : rest.Substring(0, query);
                }
            }

            public override string ToString() => value;
        }
    }
}
