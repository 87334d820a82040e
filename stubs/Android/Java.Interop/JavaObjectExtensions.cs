// Stand-in of the Android platform (Java.Interop): imported by the app, none of its members used; one real type
// so that the import resolves. Not the real bindings.
namespace Java.Interop
{
    public static class JavaObjectExtensions
    {
    }
}
