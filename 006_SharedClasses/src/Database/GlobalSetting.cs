namespace SharedClasses.Database
{
    /// <summary>
    /// A setting of the instance. The name is the key it is stored under.
    /// </summary>
    public enum GlobalSetting
    {
        DB_MIGRATION_VERSION,
        EMAIL_BACKUP,
        FIRST_LOAD,
        GOOGLE_SIGN_IN,
        KEEP_ME_LOGGED_IN,
        SessionBrowserInstanceToken,
        SessionLogOffAfterRestart,
        SessionUserName
    }
}
