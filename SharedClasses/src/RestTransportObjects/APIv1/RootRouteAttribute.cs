/*
 * Route attribute that accepts paths written with a /root/ prefix and strips it, so
 * /root/userv1/verifyemail registers as /userv1/verifyemail.
 */
using System;

namespace SharedClasses.RestTransportObjects.APIv1
{
    public sealed class RootRouteAttribute : ServiceStack.RouteAttribute
    {
        public RootRouteAttribute(string path, string verbs)
            : base(path, verbs)
        {
            RemovePrefix();
        }

        /// <summary>
        /// Removes the /root prefix from the path
        /// </summary>
        private void RemovePrefix()
        {
            if (Path.StartsWith("/root/", StringComparison.Ordinal))
            {
                // Cutting five characters removes /root and keeps the following slash.
                Path = Path.Substring(5);
            }
        }
    }
}
