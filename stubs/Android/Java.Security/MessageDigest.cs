// Stand-in of the Android platform (Java.Security): imported by the app, none of its members used; one real type
// so that the import resolves. Not the real bindings.
namespace Java.Security
{
    public abstract class MessageDigest : Java.Lang.Object
    {
    }
}
