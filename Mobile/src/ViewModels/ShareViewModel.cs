/*
 * List entry for one share of a device folder. It shows the share's name, the user it is shared
 * with, its permissions in the words of the permissions picker, and the shared folder's path on
 * the device. Changing Permissions writes through to the wrapped share. Entries sort by title,
 * then by user.
 */
using System;
using Xamarin.Forms;
using BaseServer.TransportObjects.TL.TransportObjects.FilesFolders;
using Mobile.Interfaces;
using Mobile.Styles;
using SharedClasses.Defines;
using SharedClasses.Helper;
using SharedClasses.Properties;

namespace Mobile.ViewModels
{
    /// <summary>
    /// Wraps one Share for binding. The Title, DetailText and Permissions setters raise a change
    /// event only when the value differs. SetData swaps in another entry's share and raises events
    /// for the displayed properties.
    /// </summary>
    class ShareViewModel : BaseViewModel
    {
        /// <summary>
        /// SetData replaces this field, so the same entry can show another share's data.
        /// </summary>
        Share share;
        /// <summary>
        /// Set only through DetailText; while it is null, DetailText builds its text from the
        /// share's user.
        /// </summary>
        string detailText;

        internal ShareViewModel (ISession session, Share share)
            : base (session, null)
        {
            this.share = share;
        }

        /// <summary>
        /// Returns the wrapped object itself, so changes made through it raise no change events
        /// here.
        /// </summary>
        public Share Share {
            get {
                return share;
            }
        }

        /// <summary>
        /// The raw Guid; Id gives the same value as text.
        /// </summary>
        public Guid ID {
            get {
                return share.ID;
            }
        }

        public override string Id {
            get {
                // The "N" format gives 32 hex digits without hyphens, and CompareTo orders by this
                // string.
                return share.ID.ToString ("N");
            }
        }

        /// <summary>
        /// The device the shared folder is on; Guid.Empty when the share names none.
        /// </summary>
        public Guid InstanceId {
            get {
                Guid instanceId;
                // A null, empty or malformed InstanceID fails TryParse and becomes Guid.Empty.
                if (Guid.TryParse (share.InstanceID, out instanceId))
                    return instanceId;
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The share's name, or the last segment of its folder path when it has none.
        /// </summary>
        public override string Title {
            get {
                if (!string.IsNullOrEmpty (share.Name))
                    return share.Name;
                return new PathHelper (share.RootPath).LastSegment ();
            }
            set {
                // The setter writes Name, so after an empty name is set, Title falls back to the
                // path segment again.
                if (value != share.Name) {
                    share.Name = value;
                    NotifyPropertyChanged ();
                }
            }
        }

        public override string DetailText {
            get {
                if (detailText != null)
                    return detailText;
                // Example: UserName N and UserEmail E give "Shared with N (E)" when the
                // translations return their keys.
                return TranslationGetter.Get ("Shared with") + " " + HumanReadableUsername ();
            }
            set {
                if (value != detailText) {
                    detailText = value;
                    NotifyPropertyChanged ();
                }
            }
        }

        public StorageAccessPermissions Permissions {
            get {
                return share.Permissions;
            }
            set {
                if (value != share.Permissions) {
                    share.Permissions = value;
                    NotifyPropertyChanged ();
                    // PermissionsLabel is derived from Permissions, so its change is raised too;
                    // without it, bound labels would keep the old text.
                    NotifyPropertyChanged ("PermissionsLabel");
                }
            }
        }

        public string PermissionsLabel {
            get {
                string permissions;
                // Any value with the Share bit shows "Modify, Share", whether or not Write is set.
                // A value with neither Share nor Write, including None, shows "Read".
                if (share.Permissions.HasFlag (StorageAccessPermissions.SA_PERM_SHARE))
                    permissions = TranslationGetter.Get ("Modify, Share");
                else if (share.Permissions.HasFlag (StorageAccessPermissions.SA_PERM_MODIFY))
                    permissions = TranslationGetter.Get ("Modify");
                else
                    permissions = TranslationGetter.Get ("Read");
                return TranslationGetter.Get ("Permissions") + ": " + permissions;
            }
        }

        /// <summary>
        /// The shared folder's path below the device root; a share of the whole device, whose root
        /// path is the instance id, shows as "/".
        /// </summary>
        public string RootPathLabel {
            get {
                // Example: RootPath "/Photos/Trips/" gives "/Photos/Trips"; only the outer slashes
                // are trimmed.
                if (string.IsNullOrEmpty (share.RootPath) || share.RootPath == share.InstanceID)
                    return "/";
                return "/" + share.RootPath.Trim ('/');
            }
        }

        /// <summary>
        /// The user's name and e-mail address, whichever of them are known.
        /// </summary>
        public string HumanReadableUsername ()
        {
            bool hasName = !string.IsNullOrEmpty (share.UserName);
            bool hasEmail = !string.IsNullOrEmpty (share.UserEmail);

            // Name and e-mail are shown together only when they differ; if both are "x", the
            // result is just "x".
            if (hasName && hasEmail && share.UserName != share.UserEmail)
                return string.Format (TranslationGetter.Get ("{0} ({1})"), share.UserName, share.UserEmail);
            if (hasName)
                return share.UserName;
            if (hasEmail)
                return share.UserEmail;
            return TranslationGetter.Get ("Unknown");
        }

        public void GetIcon (Action<ImageSource> callback)
        {
            // Every share uses the same list icon, which the session's resource loader hands to
            // the callback rather than returning it.
            Session.ResourceLoader.GetResourceImageSource (ImageResources.ListShares, callback);
        }

        public override int CompareTo (BaseViewModel other)
        {
            // A null other sorts before this entry.
            if (other == null)
                return 1;

            // Titles compare case-insensitively under the current culture. Equal titles fall
            // through to the user name and then to Id.
            int result = string.Compare (Title, other.Title, StringComparison.CurrentCultureIgnoreCase);
            if (result != 0)
                return result;

            // Entries that are not shares skip the user comparison and go straight to the Id
            // tiebreak.
            var otherShare = other as ShareViewModel;
            if (otherShare != null) {
                result = string.Compare (HumanReadableUsername (), otherShare.HumanReadableUsername (), StringComparison.CurrentCultureIgnoreCase);
                if (result != 0)
                    return result;
            }

            return string.CompareOrdinal (Id, other.Id);
        }

        public override bool Equals (BaseViewModel vm2)
        {
            var other = vm2 as ShareViewModel;
            if (other == null)
                return false;

            // Compares the share's fields by value, not the Share references, so entries built
            // from separate but identical share objects count as equal.
            return other.share.ID == share.ID
                && other.share.Name == share.Name
                && other.share.RootPath == share.RootPath
                && other.share.InstanceID == share.InstanceID
                && other.share.Permissions == share.Permissions
                && other.share.UserID == share.UserID
                && other.share.UserName == share.UserName
                && other.share.UserEmail == share.UserEmail;
        }

        public override void SetData (BaseViewModel data)
        {
            var other = data as ShareViewModel;
            if (other == null)
                return;

            // Only the share is taken over; detailText, Session and Collection stay as they were,
            // so an overriding detail text survives the update.
            share = other.share;

            // Raised after the swap so bound views read the new share's values.
            NotifyPropertyChanged ("Title");
            NotifyPropertyChanged ("DetailText");
            NotifyPropertyChanged ("Permissions");
            NotifyPropertyChanged ("PermissionsLabel");
            NotifyPropertyChanged ("RootPathLabel");
        }

        public override BaseViewModel Copy ()
        {
            // The copy wraps the same Share object, so a Title or Permissions change made through
            // either entry shows in both; detailText starts out null.
            return new ShareViewModel (Session, share) { Collection = Collection };
        }
    }
}
