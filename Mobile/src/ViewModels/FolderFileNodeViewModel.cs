/*
 * List entry for one file or folder node. It exposes the node's fields to the cells and panes,
 * derives from the title which previewer can show the file, picks the list icon from the node type
 * or the file extension, and copies a file into the local cache folder for opening or previewing.
 * Folders sort before files, then entries sort by title.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using BaseServer.Core.Helper;
using BaseServer.Core.TL.Helper;
using BaseServer.TransportObjects.FilesFolders;
using Mobile.Extensions.FolderFileNodeExtensions;
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using Mobile.Styles;
using SharedClasses;
using SharedClasses.Defines;
using SharedClasses.DependencyResolver;
using SharedClasses.Helper;
using SharedClasses.Properties;

namespace Mobile.ViewModels
{
    class FolderFileNodeViewModel : BaseViewModel
    {
        FolderFileNode node;
        string detailText;

        internal FolderFileNodeViewModel (ISession session, FolderFileNode node)
            : this (session, node, null)
        {
        }

        internal FolderFileNodeViewModel (ISession session, FolderFileNode node, ISelectableCollection collection)
            : base (session, collection)
        {
            this.node = node;
        }

        public override string Id {
            get {
                return node.Id;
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
        /// Files show their date and size, folders their type name; a value set here replaces that
        /// text.
        /// </summary>
        public override string DetailText {
            get {
                if (detailText != null)
                    return detailText;

                if (IsFile) {
                    string date = FormattedUpdatedAt ();
                    string size = FormattedSize ();
                    if (date.Length > 0 && size.Length > 0)
                        return date + ", " + size;
                    return date + size;
                }
                return DocTypeName ?? string.Empty;
            }
            set {
                if (value != detailText) {
                    detailText = value;
                    NotifyPropertyChanged ();
                }
            }
        }

        /// <summary>
        /// The instance is the first segment of the node id.
        /// </summary>
        public Guid InstanceId {
            get {
                return FolderFileNode.InstanceIDFromNodePath (node.Id);
            }
        }

        public StorageAccessPermissions Permissions {
            get {
                return node.Permissions;
            }
        }

        /// <summary>
        /// Number of segments of the node id: the device root is 1, its drives and virtual folders
        /// are 2.
        /// </summary>
        public int PathDepth {
            get {
                return new PathHelper (node.Id).SegmentCount ();
            }
        }

        public FolderFileNode.FolderFileNodeType Type {
            get {
                return node.Type;
            }
        }

        public bool IsFile {
            get {
                return node.IsFile;
            }
        }

        public bool IsDirectory {
            get {
                return node.IsDirectory;
            }
        }

        /// <summary>
        /// Set by the server when it can deliver scaled images of this node.
        /// </summary>
        public bool ImagePreview {
            get {
                return node.ImagePreview;
            }
        }

        public DateTime UpdatedAt {
            get {
                return node.UpdatedAt;
            }
        }

        public string DocTypeName {
            get {
                return node.DocTypeName;
            }
        }

        public string UpdatedAtString {
            get {
                string date = FormattedUpdatedAt ();
                if (date.Length == 0)
                    return string.Empty;
                return TranslationGetter.Get ("Last modified") + ": " + date;
            }
        }

        public string SizeString {
            get {
                string size = FormattedSize ();
                if (size.Length == 0)
                    return string.Empty;
                return TranslationGetter.Get ("Size") + ": " + size;
            }
        }

        public bool OpenInVideoView {
            get {
                return IsFile && node.GetExtendedFileType () == ExtendedFileType.VideoFile;
            }
        }

        public bool OpenInAudioView {
            get {
                return IsFile && node.GetExtendedFileType () == ExtendedFileType.AudioFile;
            }
        }

        public bool IsWebViewSupported {
            get {
                return IsFile && Resolver.Resolve<IExternalFileHandler> ().CanBeShownInWebView (node.Title);
            }
        }

        public bool IsAndroidPDFViewSupported {
            get {
                return IsFile && node.GetExtendedFileType () == ExtendedFileType.PDF
                    && Resolver.Resolve<IMobileDeviceProperties> ().IsAndroidPDFViewSupported ();
            }
        }

        /// <summary>
        /// Downloads the file into the handler's cache folder under a free name based on its title.
        /// Returns the local file name, or null when the download fails or is cancelled; a partly
        /// written file is removed.
        /// </summary>
        internal async Task<string> CopyToLocalTempFile (CancellationToken cancellationToken)
        {
            ITLDownloadStreamWriter writer = await Session.DownloadToAsync (Id);
            if (writer == null)
                return null;

            using (writer) {
                if (writer.Result != TLAPIResult.Success) {
                    Logging.LogError ("CopyToLocalTempFile: download of " + Id + " returned " + writer.Result);
                    return null;
                }

                string cachePath = Resolver.Resolve<IExternalFileHandler> ().CachePath;

                return await Task.Run (() => {
                    string fileName = null;
                    try {
                        fileName = PathHelper.FindFreeFilepath (cachePath, Path.GetFileName (node.Title));
                        using (var fileStream = File.Create (fileName)) {
                            if (writer.DownloadTo (fileStream, cancellationToken) && !cancellationToken.IsCancellationRequested)
                                return fileName;
                        }
                    } catch (Exception ex) {
                        Logging.LogError ("CopyToLocalTempFile failed: " + ex);
                    }

                    if (fileName != null && File.Exists (fileName))
                        File.Delete (fileName);
                    return null;
                });
            }
        }

        /// <summary>
        /// Hands the list icon for this node to the callback once the resource has loaded.
        /// </summary>
        public void GetIconAsync (Action<ImageSource> callback)
        {
            Session.ResourceLoader.GetResourceImageSource (IconFile (), callback);
        }

        string IconFile ()
        {
            if (IsFile) {
                switch (node.GetExtendedFileType ()) {
                case ExtendedFileType.ImageFile:
                    return ImageResources.ListImage;
                case ExtendedFileType.VideoFile:
                    return ImageResources.ListVideofile;
                case ExtendedFileType.AudioFile:
                    return ImageResources.ListAudiofile;
                case ExtendedFileType.PDF:
                    return ImageResources.ListPdf;
                case ExtendedFileType.MSWordFile:
                    return ImageResources.ListWord;
                case ExtendedFileType.MSExcel:
                    return ImageResources.ListExcel;
                case ExtendedFileType.MSPowerPoint:
                    return ImageResources.ListPowerpoint;
                }
            }

            string iconFile;
            if (FolderFileNodeTypeIcons.FileIcons.TryGetValue (node.Type, out iconFile))
                return iconFile;

            return IsFile ? ImageResources.ListFile : ImageResources.ListFolder;
        }

        string FormattedUpdatedAt ()
        {
            if (node.UpdatedAt == DateTime.MinValue)
                return string.Empty;
            return node.UpdatedAt.ToString ("g");
        }

        string FormattedSize ()
        {
            if (!IsFile || node.FileSize < 0)
                return string.Empty;
            return Tools.HumanReadableFilesize (node.FileSize, Resolver.Resolve<IDeviceProperties> ().Language);
        }

        public override int CompareTo (BaseViewModel other)
        {
            if (other == null)
                return 1;

            var otherNode = other as FolderFileNodeViewModel;
            if (otherNode != null && IsDirectory != otherNode.IsDirectory)
                return IsDirectory ? -1 : 1;

            int result = string.Compare (Title, other.Title, StringComparison.CurrentCultureIgnoreCase);
            if (result != 0)
                return result;

            return string.CompareOrdinal (Id, other.Id);
        }

        /// <summary>
        /// True when the other entry shows the same node with the same data, so an unchanged entry
        /// is not updated again.
        /// </summary>
        public override bool Equals (BaseViewModel vm2)
        {
            var other = vm2 as FolderFileNodeViewModel;
            if (other == null)
                return false;

            return other.Id == Id
                && other.node.Title == node.Title
                && other.node.UpdatedAt == node.UpdatedAt
                && other.node.FileSize == node.FileSize
                && other.node.Type == node.Type
                && other.node.IsDirectory == node.IsDirectory
                && other.node.Permissions == node.Permissions
                && other.node.ImagePreview == node.ImagePreview
                && other.node.DocTypeName == node.DocTypeName;
        }

        public override void SetData (BaseViewModel data)
        {
            var other = data as FolderFileNodeViewModel;
            if (other == null)
                return;

            node = other.node;

            NotifyPropertyChanged ("Title");
            NotifyPropertyChanged ("DetailText");
        }

        public override BaseViewModel Copy ()
        {
            return new FolderFileNodeViewModel (Session, node, Collection);
        }
    }
}
