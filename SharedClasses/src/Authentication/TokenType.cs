namespace SharedClasses.Authentication
{
    /// <summary>
    /// The kind of a token. The serializer sends only the values 1 to 4, so every kind that
    /// crosses TL uses one of them.
    /// </summary>
    public enum TokenType
    {
        InstanceAccess = 1,
        ThirdParty = InstanceAccess,
        THIRDPARTY_ACCESS_TOKEN = InstanceAccess,
        ThirdPartyInstanceAccessToken = InstanceAccess,
        PluginAccess = 2,
        RemoteInstanceAccess = 3,
        RemoteInstance = RemoteInstanceAccess,
        UserToken = 4,
        BrowserInstance = UserToken,
        BROWSER_INSTANCE_TOKEN = UserToken,
        Guest = 5
    }
}
