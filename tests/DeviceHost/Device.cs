namespace Tests
{
    /// <summary>
    /// The services the app registers, registered by the app's own ServiceRegistration.
    /// </summary>
    public static class Device
    {
        public static void RegisterServices()
        {
            Mobile.Android.Helper.ServiceRegistration.RegisterServices();
        }
    }
}
