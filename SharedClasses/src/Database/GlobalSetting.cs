namespace SharedClasses.Database
{
	/// <summary>
	/// A setting of the instance. The name is the key it is stored under.
	/// </summary>
	public enum GlobalSetting
	{
		DB_MIGRATION_VERSION,
		FIRST_LOAD,
		GOOGLE_SIGN_IN,
		SessionBrowserInstanceToken,
		SessionLogOffAfterRestart,
		SessionUserName
	}
}
