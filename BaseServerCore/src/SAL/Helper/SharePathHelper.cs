/*
 * A node of this instance under both of its paths: the real one (instance/real path) and the one
 * through the share of the requesting user that holds it (instance/share ID/path in the share).
 * Either is given, the other is found from the user's shares; it stays null when no share of the
 * user holds the node.
 */
using System;
using BaseServer.Core.DAL;

namespace BaseServer.Core.SAL.Helper
{
    public class SharePathHelper
    {
        public SharePathHelper(DataAccess dataAccess, string nodePath, bool nodePathIsSharePath)
        {
            if (nodePath == null)
            {
                return;
            }
            int slash = nodePath.IndexOf('/');
            string instance = slash < 0 ? nodePath : nodePath.Substring(0, slash);
            string rest = slash < 0 ? string.Empty : nodePath.Substring(slash + 1);
            if (nodePathIsSharePath)
            {
                SharePathID = nodePath;
            }
            else
            {
                RealPathID = nodePath;
            }
            string relative = rest.TrimStart('/');
            foreach (var share in dataAccess.GetSharesForUser())
            {
                string shareId = share.ID.ToString("N");
                string root = share.RootPath == share.InstanceID ? string.Empty : share.RootPath.Trim('/');
                if (nodePathIsSharePath)
                {
                    if (relative == shareId || relative.StartsWith(shareId + "/", StringComparison.Ordinal))
                    {
                        RealPathID = Join(instance, root, relative.Substring(shareId.Length).TrimStart('/'));
                        return;
                    }
                }
                else if (root.Length == 0 || relative == root || relative.StartsWith(root + "/", StringComparison.Ordinal))
                {
                    SharePathID = Join(instance, shareId, relative.Substring(root.Length).TrimStart('/'));
                    return;
                }
            }
        }

        private static string Join(params string[] parts)
        {
            return string.Join("/", Array.FindAll(parts, part => part.Length > 0));
        }

        public string RealPathID { get; private set; }

        public string SharePathID { get; private set; }
    }
}
