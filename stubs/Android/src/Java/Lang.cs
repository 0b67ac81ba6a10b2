// Stand-in for the Android host: java.lang as Mono.Android binds it.
using System;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
    }
}

namespace Java.Lang
{
    public class Object : Android.Runtime.IJavaObject
    {
        public Object()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public interface ICharSequence
    {
    }

    public class String : Object, ICharSequence
    {
        private readonly string value;

        public String(string value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            return value;
        }
    }

    public class Class : Object
    {
        public Class(Type type)
        {
            Type = type;
        }

        public Type Type { get; }

        public static Class FromType(Type type)
        {
            return new Class(type);
        }
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }

    public class Throwable : Exception
    {
        public Throwable()
        {
        }

        public Throwable(string message) : base(message)
        {
        }

        public Throwable(string message, Exception inner) : base(message, inner)
        {
        }
    }

    public class Error : Throwable
    {
        public Error()
        {
        }

        public Error(string message) : base(message)
        {
        }
    }

    public class OutOfMemoryError : Error
    {
        public OutOfMemoryError()
        {
        }

        public OutOfMemoryError(string message) : base(message)
        {
        }
    }
}

namespace Java.Interop
{
    public static class JavaObjectExtensions
    {
        public static TResult JavaCast<TResult>(this Android.Runtime.IJavaObject instance)
        {
            return (TResult)(object)instance;
        }
    }
}
