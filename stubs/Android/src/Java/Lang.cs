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

    public class Class : Object
    {
        public static Class FromType(Type type)
        {
            return new Class();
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
    }

    public class Error : Throwable
    {
    }

    public class OutOfMemoryError : Error
    {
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
