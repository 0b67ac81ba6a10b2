using System;
using System.Collections.Generic;

namespace SharedClasses.DependencyResolver
{
    /// <summary>
    /// Hands out the platform's implementation of an interface. Each resolve runs the registered
    /// factory again; an interface with no factory resolves to its default, null.
    /// </summary>
    public static class Resolver
    {
        private static readonly Dictionary<Type, Delegate> factories = new Dictionary<Type, Delegate>();

        public static void Register<T>(Func<T> factory)
        {
            lock (factories)
            {
                factories[typeof(T)] = factory;
            }
        }

        public static T Resolve<T>()
        {
            Delegate factory;
            lock (factories)
            {
                if (!factories.TryGetValue(typeof(T), out factory))
                {
                    return default(T);
                }
            }
            return ((Func<T>)factory)();
        }
    }
}
