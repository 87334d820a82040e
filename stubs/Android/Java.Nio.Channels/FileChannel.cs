// Stand-in of the Android platform (Java.Nio.Channels): imported by the app, none of its members used; one real type
// so that the import resolves. Not the real bindings.
namespace Java.Nio.Channels
{
    public abstract class FileChannel : Java.Lang.Object
    {
    }
}
