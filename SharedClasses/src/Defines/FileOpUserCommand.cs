namespace SharedClasses.Defines
{
    /// <summary>
    /// The user's answer to a running file operation that waits for one.
    /// </summary>
    public enum FileOpUserCommand
    {
        Default = 0,
        None = Default,
        Abort = 1,
        Cancel = Abort,
        ContinueOperation = 2,
        Retry = ContinueOperation,
        ContinueAll = 3,
        Overwrite = 4,
        OverwriteAll = 5,
        Rename = 6,
        RenameAll = 7,
        Skip = 8,
        SkipAll = 9
    }
}
