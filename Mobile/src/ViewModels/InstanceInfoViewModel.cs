/*
 * List entry for one device, built from the device's root node. The detail line tells this device
 * apart from the others and shows whether a device is online and, for other users' devices, who
 * owns it. Offline devices show a faded icon. This device sorts first, then entries sort by title.
 */
using System;
using Xamarin.Forms;
using BaseServer.TransportObjects.FilesFolders;
using Mobile.Interfaces;
using Mobile.Styles;
using SharedClasses.Defines;
using SharedClasses.Properties;

namespace Mobile.ViewModels
{
    class InstanceInfoViewModel : BaseViewModel
    {
        FolderFileNode node;
        string detailText;

        internal InstanceInfoViewModel (ISession session, FolderFileNode node)
            : base (session, null)
        {
            this.node = node;
        }

        public override string Id {
            get {
                return node.Id;
            }
        }

        /// <summary>
        /// The node id of a device is its instance id.
        /// </summary>
        public Guid InstanceID {
            get {
                return FolderFileNode.InstanceIDFromNodePath (node.Id);
            }
        }

        public override string Title {
            get {
                return node.Title;
            }
            set {
                if (value != node.Title) {
                    node.Title = value;
                    NotifyPropertyChanged ();
                }
            }
        }

        /// <summary>
        /// "This device" for the local device; otherwise the online state, preceded by the owner's
        /// name when the device belongs to another user. A value set here replaces that text.
        /// </summary>
        public override string DetailText {
            get {
                if (detailText != null)
                    return detailText;

                if (IsLocalInstance)
                    return TranslationGetter.Get ("This device");

                string state = node.IsOnline == false ? TranslationGetter.Get ("Offline") : TranslationGetter.Get ("Online");
                if (node.IsMyInstance != true && !string.IsNullOrEmpty (node.OwnerName))
                    return string.Format (TranslationGetter.Get ("{0} ({1})"), node.OwnerName, state);
                return state;
            }
            set {
                if (value != detailText) {
                    detailText = value;
                    NotifyPropertyChanged ();
                }
            }
        }

        public double ImageOpacity {
            get {
                return node.IsOnline == false ? FolderFileNodeTypeIcons.OpacityOffline : FolderFileNodeTypeIcons.OpacityOnline;
            }
        }

        bool IsLocalInstance {
            get {
                return Session != null && InstanceID != Guid.Empty && InstanceID == Session.LocalInstanceId;
            }
        }

        /// <summary>
        /// Hands the device icon, chosen by the device's OS, to the callback once it has loaded.
        /// </summary>
        public void IconForInstance (Action<ImageSource> callback)
        {
            string iconFile;
            if (node.OS == OSType.Android)
                iconFile = ImageResources.ListAndroid;
            else if (node.OS == OSType.iOS)
                iconFile = ImageResources.ListIos;
            else if (!FolderFileNodeTypeIcons.FileIcons.TryGetValue (node.Type, out iconFile))
                iconFile = ImageResources.ListInstance;

            Session.ResourceLoader.GetResourceImageSource (iconFile, callback);
        }

        public override int CompareTo (BaseViewModel other)
        {
            if (other == null)
                return 1;

            var otherInstance = other as InstanceInfoViewModel;
            if (otherInstance != null && IsLocalInstance != otherInstance.IsLocalInstance)
                return IsLocalInstance ? -1 : 1;

            int result = string.Compare (Title, other.Title, StringComparison.CurrentCultureIgnoreCase);
            if (result != 0)
                return result;

            return string.CompareOrdinal (Id, other.Id);
        }

        public override bool Equals (BaseViewModel vm2)
        {
            var other = vm2 as InstanceInfoViewModel;
            if (other == null)
                return false;

            return other.Id == Id
                && other.node.Title == node.Title
                && other.node.IsOnline == node.IsOnline
                && other.node.IsMyInstance == node.IsMyInstance
                && other.node.OwnerName == node.OwnerName
                && other.node.OS == node.OS
                && other.node.Type == node.Type;
        }

        public override void SetData (BaseViewModel data)
        {
            var other = data as InstanceInfoViewModel;
            if (other == null)
                return;

            node = other.node;

            NotifyPropertyChanged ("Title");
            NotifyPropertyChanged ("DetailText");
            NotifyPropertyChanged ("ImageOpacity");
        }

        public override BaseViewModel Copy ()
        {
            return new InstanceInfoViewModel (Session, node) { Collection = Collection };
        }
    }
}
