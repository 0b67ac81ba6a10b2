namespace SharedClasses.DependencyResolver
{
    public interface IDeviceProperties
    {
        /// <summary>
        /// The device's language, such as "en" or "de".
        /// </summary>
        string Language { get; }
    }
}
