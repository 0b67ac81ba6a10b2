// Short names the sources write for namespaces.
global using DependencyResolver = SharedClasses.DependencyResolver;
global using Properties = SharedClasses.Properties;
