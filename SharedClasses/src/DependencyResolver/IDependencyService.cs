namespace SharedClasses.DependencyResolver
{
    /// <summary>
    /// Marks a service that the platform registers with the Resolver.
    /// </summary>
    public interface IDependencyService
    {
    }
}
