namespace SharedClasses.DependencyResolver
{
    public interface IDeviceProperties
    {
        /// <summary>
        /// The device's language, such as "en" or "de".
        /// </summary>
        string Language { get; }

        /// <summary>
        /// The folder that keeps scaled images.
        /// </summary>
        string ImageCachePath { get; }
    }
}
