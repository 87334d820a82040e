// Stand-in of the Android platform (Java.Lang): not the real Java bindings.
using System;

namespace Java.Lang
{
    public class Object : IDisposable, Android.Runtime.IJavaObject
    {
        /// <summary>
        /// This is always IntPtr.Zero because no Java peer exists, whereas in the bindings a live
        /// object's handle refers to its Java instance.
        /// </summary>
        public IntPtr Handle => IntPtr.Zero;

        public Class Class => Class.FromType(GetType());

        public virtual void Dispose()
        {
        }

        public static implicit operator Object(string value) => new String(value);
    }

    public class String : Object
    {
        readonly string value;

        public String(string value)
        {
            this.value = value;
        }

        public override string ToString() => value;

        public override bool Equals(object obj) => obj is String other ? other.value == value : obj as string == value;

        public override int GetHashCode() => value?.GetHashCode() ?? 0;
    }

    public sealed class Class : Object
    {
        public Type Type { get; }

        Class(Type type)
        {
            Type = type;
        }

        public static Class FromType(Type type) => new Class(type);

        public string Name => Type.FullName;

        /// <summary>
        /// A name with no matching .NET member gives a Field here whose setter does nothing,
        /// whereas Java's getDeclaredField throws NoSuchFieldException.
        /// </summary>
        public Reflect.Field GetDeclaredField(string name) => new Reflect.Field(Type, name);
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        public Throwable(string message, System.Exception inner) : base(message, inner) { }
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException() { }
        public IllegalStateException(string message) : base(message) { }
    }
}

namespace Java.Lang.Reflect
{
    public class AccessibleObject : Java.Lang.Object
    {
        public bool Accessible { get; set; }
    }

    /// <summary>A field looked up by name; setting it sets the .NET field or property of that name when there is one.</summary>
    public sealed class Field : AccessibleObject
    {
        readonly Type owner;
        readonly string name;

        internal Field(Type owner, string name)
        {
            this.owner = owner;
            this.name = name;
        }

        public void SetBoolean(Java.Lang.Object target, bool value)
        {
            // Non-public members are set whether or not Accessible is true, whereas Java throws
            // IllegalAccessException for an inaccessible field.
            const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
            var field = owner.GetField(name, flags);
            if (field != null) { field.SetValue(target, value); return; }
            owner.GetProperty(name, flags)?.SetValue(target, value);
        }
    }
}
