namespace SharedClasses.Defines
{
    /// <summary>
    /// The photo indexer setting of a device.
    /// </summary>
    public enum DeviceSetting
    {
        NotSet = 0,
        SETTING_NOT_SET = NotSet,
        DoNotChange = NotSet,
        Enable = 1,
        Disable = 2,
        NotSupported = 3,
        ClearlyCamera = 4,
        // What the app's device settings send: Instance.SetDeviceSettings hands on no Enable, Disable or NotSet.
        IndexingEnabled = 5,
        IndexingDisabled = 6
    }
}
