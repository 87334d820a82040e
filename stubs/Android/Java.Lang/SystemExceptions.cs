// Stand-in of the Android platform (Java.Lang exceptions the system services throw): not the real Java bindings.
namespace Java.Lang
{
    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException() { }
        public IllegalArgumentException(string message) : base(message) { }
    }

    public class SecurityException : RuntimeException
    {
        public SecurityException() { }
        public SecurityException(string message) : base(message) { }
    }
}
