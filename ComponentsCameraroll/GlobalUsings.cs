// Short names the sources write for SharedClasses namespaces.
global using DependencyResolver = SharedClasses.DependencyResolver;
