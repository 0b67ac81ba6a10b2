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
        IndexingEnabled = Enable,
        Disable = 2,
        IndexingDisabled = Disable,
        NotSupported = 3,
        ClearlyCamera = 4
    }
}
