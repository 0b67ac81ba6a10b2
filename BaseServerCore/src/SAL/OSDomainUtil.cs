/*
 * The operating system's edition and domain membership, which the licence rules depend on. A
 * phone is neither a server edition nor a member of a domain.
 */
namespace BaseServer.Core.SAL
{
    public static class OSDomainUtil
    {
        public static bool IsServerEdition()
        {
            return false;
        }

        public static bool IsInDomain()
        {
            return false;
        }
    }
}
