namespace SharedClasses.Cache
{
    /// <summary>
    /// What a cache entry holds. The name is part of the entry's key.
    /// </summary>
    public enum CacheObjects
    {
        LAN_INSTANCES,
        SC_USERDEPENDENT_INSTANCEINFO,
        SC_USERINDEPENDENT_INSTANCEINFO,
        Server,
        ShareExistsForUser,
        ShareForUser,
        TL_RSA_PUBLIC_KEY,
        TOKEN_THIRD_PARTY_ACCESS,
        TokenObjects,
        UserAccesses,
        USERDETAILS_BYEMAIL,
        Users,
        VerifiedTokens
    }
}
