// Stand-in of the Android platform (Java.IO readers and writers): not the real Java bindings.
namespace Java.IO
{
    public abstract class Reader : Java.Lang.Object
    {
        internal abstract System.IO.TextReader Text { get; }

        public virtual void Close() => Text.Dispose();
    }

    public class InputStreamReader : Reader
    {
        readonly System.IO.TextReader text;

        /// <summary>
        /// Unlike Java's InputStreamReader and OutputStreamWriter, these readers and writers have
        /// no public constructor that takes a stream, so only subclasses such as FileReader and
        /// FileWriter can create one.
        /// </summary>
        protected InputStreamReader(System.IO.TextReader text)
        {
            this.text = text;
        }

        internal override System.IO.TextReader Text => text;
    }

    public class FileReader : InputStreamReader
    {
        public FileReader(string fileName) : base(new System.IO.StreamReader(fileName))
        {
        }
    }

    public class BufferedReader : Reader
    {
        readonly Reader inner;

        public BufferedReader(Reader reader)
        {
            inner = reader;
        }

        internal override System.IO.TextReader Text => inner.Text;

        public string ReadLine() => Text.ReadLine();
    }

    public abstract class Writer : Java.Lang.Object
    {
        internal abstract System.IO.TextWriter Text { get; }

        public virtual void Write(string value) => Text.Write(value);

        public virtual void Close() => Text.Dispose();
    }

    public class OutputStreamWriter : Writer
    {
        readonly System.IO.TextWriter text;

        protected OutputStreamWriter(System.IO.TextWriter text)
        {
            this.text = text;
        }

        internal override System.IO.TextWriter Text => text;
    }

    public class FileWriter : OutputStreamWriter
    {
        public FileWriter(string fileName) : base(new System.IO.StreamWriter(fileName, false))
        {
        }
    }
}
