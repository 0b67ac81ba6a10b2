/*
 * Represents one entry in a camera-roll tree as a storage node. The path segments decide whether
 * the node is a virtual folder (root, album list, year, month or album) or a single photo. The
 * constructor classifies the path, fills display fields and sizes by querying the photo database,
 * album indexer and photo library, and works out permissions through a static cache keyed by the
 * first path segment and the requesting user. GetChildren dispatches on the resulting Type to
 * loaders that build child nodes, each of them another CameraRollNode built the same way. Photo
 * nodes look up their file path from the database on first use and support reads, scaled previews
 * through a disk cache, and deletion; overwrite, directory creation and rename are refused.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using BaseServer.Core.DAL;
using BaseServer.Core.SAL;
using BaseServer.Core.SAL.Helper;
using BaseServer.Core.SAL.Operations;
using BaseServer.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects.TL.TransportObjects.FilesFolders;
using SharedClasses;
using SharedClasses.Defines;
using SharedClasses.DependencyResolver;
using SharedClasses.Helper;
using SharedClasses.Models;
using SharedClasses.Properties;
using static SharedClasses.Defines.StorageAccessPermissions;
using static BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileNodeType;
using FolderFileNodeType = BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileNodeType;
using File = System.IO.File;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace Components.Cameraroll.Classes {

    /// <summary>
    /// Camera roll node.
    /// Id structure: 
    /// Normal cameraroll: [own inst or share id/cameraroll/year-x/month-x/photoid]
    /// Album folder:      [own inst or share id/cameraroll/albums/albumname]
    /// Album sub files:   [share id/cameraroll/albums/albumname/photoid]
    /// </summary>
    internal class CameraRollNode:StorageNode {
        /// <summary>
        /// Static cache shared by every node and thread. It maps "firstSegment_userGuid" to
        /// permissions already worked out, and only DeterminePermissions reads or writes it, always
        /// inside a lock on this dictionary.
        /// </summary>
        internal static readonly Dictionary<string, StorageAccessPermissions> CamerarollFolderPermissions = new Dictionary<string, StorageAccessPermissions> ();

        /// <summary>
        /// The photo lib.
        /// </summary>
        private PhotoLibrary _photoLib;
        /// <summary>
        /// The photo.
        /// </summary>
        private Photo _photo;

        /// <summary>
        /// Maps months 1 to 12 to English names, which serve as translation keys for month folder
        /// titles; a month number outside this range leaves Title unset.
        /// </summary>
        private static Dictionary<int, string> monthDictonary = new Dictionary<int, string>() {
            {1, "January" },
            {2, "February"},
            {3, "March"},
            {4, "April"},
            {5, "May"},
            {6, "June"},
            {7, "July"},
            {8, "August"},
            {9, "September"},
            {10, "October"},
            {11, "November"},
            {12, "December"}
        };
        /// <summary>
        /// Access to the photo metadata and storage.
        /// </summary>
        ICameraRollDatabase photoDAL;

        /// <summary>
        /// Builds the node from its slash-separated path. The order of assignments matters:
        /// photoDAL must be set before any count query, and Type plus IsDirectory must be set
        /// before the year branch calls GetChildren, because that call reads both.
        /// </summary>
        internal CameraRollNode(string  nodePath, VerifiedAuthenticationToken authToken, ICameraRollDatabase dal, Guid localInstanceOwnerId, StorageAccessProvider storageAccessProvider, AlbumIndexer albumIndexer) : base(nodePath, authToken, storageAccessProvider) {

            // Split keeps empty entries, so the segment counts below assume no leading, trailing
            // or doubled slashes; for example, "inst/cameraroll/year-N/month-7" gives four items.
            string[] pathItems = nodePath.Split('/');
            // Default type, which stays in place if the path is neither a recognised folder nor a
            // photo the library can resolve.
            Type = FolderFileNodeType.FileSystem;

            photoDAL = dal; 
            // Permissions are resolved before any listing, using Id and the request token held by
            // the base class.
            Permissions = DeterminePermissions(localInstanceOwnerId);
            AlbumIndexer = albumIndexer;

            // Virtual directories
            // cameraroll/
            if (pathItems.Length == 2 &&
                 (IsShare || pathItems.Last() == "cameraroll") ||
                 // cameraroll/[albums|year-xxxx]
                 (pathItems.Length == 3 && 
                 (pathItems.Last() == "albums" ||
                 (pathItems.Last()).Contains("year-")) ||
                 // cameraroll/year-xxxx/month-xx or cameraroll/albums/albumname
                 (pathItems.Length == 4 && 
                 ((pathItems.Last()).Contains("month-")||
                  pathItems[2] == "albums")))) {
                // Reached for two segments that are a share or end in "cameraroll", three segments
                // ending in "albums" or containing "year-", or four segments whose last contains
                // "month-" or whose third is "albums".
                IsDirectory = true;
                ImagePreview = false;

                // cameraroll/
                if (pathItems.Length == 2) {
                    // Cameraroll renders same as camerarollFolder, since it IS a camerarollFolder
                    Type = CameraRoll;
                    DocTypeName = TranslationGetter.Get ("Photos", authToken.UserLanguage);                    
                    // The root's size is the total number of photos in the local instance, not a
                    // count of its children.
                    FileSize = PhotoEntriesCount;
                    HasSubFolders = true;
                    Title = TranslationGetter.Get ("Photos", authToken.UserLanguage);
                }
                else {
                    // year-xxxx
                    if ( pathItems.Length == 3 &&
                         (pathItems.Last()).Contains("year-")) {
                        // A year folder reports its number of month children as its size, so
                        // constructing one runs GetChildren, and through it LoadYearChildren,
                        // once.
                        Type = YearFolder;
                        HasSubFolders = true;
                        DocTypeName = TranslationGetter.Get ("Photos", authToken.UserLanguage);                        
                        FileSize = GetChildren ().ResultList.Count ();
                        // SplitStringAndGiveInt takes the digits after the last hyphen, so
                        // "year-N" yields N as the title.
                        int intMonth = SplitStringAndGiveInt(pathItems.Last());
                        Title = intMonth.ToString();
                    }
                    // month-xx
                    else if(pathItems.Length == 4 &&
                            (pathItems.Last ()).Contains ("month-")) {
                        Type = MonthFolder;
                        HasSubFolders = false;
                        DocTypeName = TranslationGetter.Get ("Photos", authToken.UserLanguage);
                        // Size is looked up by the year and month parsed from the path; for
                        // example, ".../year-N/month-7" reads entry [N][7] of the per-month
                        // counts.
                        FileSize = photoDAL.MonthsWithPhotos(storageAccessProvider.LocalInstanceId, RequestAuthToken) [Year] [Month];
                        int intMonth = SplitStringAndGiveInt(pathItems.Last());
                        // Skips month numbers such as 0 (from a non-numeric suffix) or 13, which
                        // have no name to translate.
                        if (monthDictonary.ContainsKey(intMonth)) {
                            Title = TranslationGetter.Get(monthDictonary[intMonth],authToken.UserLanguage); 
                        }

                    }
                    // cameraroll/albums
                    else if (pathItems.Length == 3 && pathItems.Last().Equals("albums")) {
                        Type = AlbumFolder;
                        HasSubFolders = true;
                        DocTypeName = TranslationGetter.Get ("Albums", authToken.UserLanguage);
                        FileSize = AlbumIndexer.GetNumberOfFolders();
                        Title = TranslationGetter.Get ("Albums", authToken.UserLanguage);
                    }
                    // cameraroll/albums/albumname
                    else if (pathItems.Length == 4 && pathItems[2].Equals("albums")) {
                        // Album nodes are directories that hold only photos, so they get image
                        // previews and no subfolders.
                        Type = FolderFileNodeType.AlbumFolderFile;
                        HasSubFolders = false;
                        ImagePreview = true;
                        DocTypeName = TranslationGetter.Get ("Album", authToken.UserLanguage);
                        // The album name is the last path segment, and its file count comes from
                        // the album indexer.
                        FileSize = AlbumIndexer.GetNumFilesInFolder(pathItems.Last());
                    }
                    IsDirectory = true;
                    // Recomputes HasSubFolders from the final Type, overriding the values set in
                    // each branch: month and album folders hold only photos, and every other
                    // folder type in this branch has subfolders.
                    HasSubFolders = Type != MonthFolder && Type != AlbumFolderFile;
                }
            } 
            // Photo
            else {
                Guid id = Guid.Empty;
                // Photo ids are split with empty entries removed; the second segment is a share
                // Guid for shared photos, and otherwise id stays Guid.Empty.
                string[] idElements = Id.Split(
                                        new char[]{'/'},
                                        StringSplitOptions.RemoveEmptyEntries);
                Guid.TryParse (idElements[1], out id);
                long photoId;
                // The last segment must parse as a numeric photo id; otherwise no lookup happens
                // and model is null.
                FolderFileNode model = long.TryParse(idElements[idElements.Length - 1], out photoId) ? PhotoLib.FolderFileNodeFromPhotoId (photoId, id, storageAccessProvider) : null;
                
                // When the library cannot resolve the photo, the node keeps Type FileSystem with
                // default display fields.
                if (model != null) {
                    Type = FolderFileNodeType.Photo;
                    HasSubFolders = model.HasSubFolders;
                    DocTypeName = model.DocTypeName;
                    FileSize = model.FileSize;
                    ImagePreview = model.ImagePreview;
                    UpdatedAt = model.UpdatedAt;
                    Title = model.Title;
                    Properties = model.Properties;
                }
            }
        }

        /// <summary>
        /// Determines the permissions for this specific cameraroll node.
        /// </summary>
        /// <returns>The permissions.</returns>
        /// <param name="localInstanceOwnerId">Local instance owner identifier.</param>
        private StorageAccessPermissions DeterminePermissions(Guid localInstanceOwnerId) {
            Collection<Share> shares = DAL.GetSharesForUser();
            Guid ownerID = RequestAuthToken.UserID;

            // On Android every node is read-only; this returns before the cache is touched, so
            // nothing is cached there.
            if (OSHelper.GetCurrentOS () == OSType.Android) {
                return StorageAccessPermissions.Read;
            }

            StorageAccessPermissions sap;
            string[] nodeIDElements = Id.Split (
                                          new char[] { '/' },
                                          StringSplitOptions.RemoveEmptyEntries);
            // The cache key combines the first id segment with the user id in "N" format (32 hex
            // digits, no hyphens), so the same folder gets a separate entry for each user.
            string key = nodeIDElements [0] + "_" + ownerID.ToString ("N");
            // The lock keeps each check-then-Add sequence atomic, so two threads cannot both add
            // the same key.
            lock (CamerarollFolderPermissions) {
            // Has read permissions if this node is a share
            if (IsShare) {
                
                // Update the dictionary for later lookup.
                if (!CamerarollFolderPermissions.TryGetValue (key, out sap)) {
                    // Shared nodes return Read even when the cache holds another value for this
                    // key; the entry is added only when it is absent.
                    CamerarollFolderPermissions.Add (key, Read);
                }
                return Read;
            }

            // Does this share folder already have permissions cached?
            if (CamerarollFolderPermissions.TryGetValue (key, out sap)) {
                // A cached value takes precedence over the owner and share checks below.
                return sap;
            }

            // Else this is a local folder, and the user is the owner
            if (ownerID == localInstanceOwnerId) {
                // The owner of the local instance gets read, write and share rights, and these are
                // cached.
                CamerarollFolderPermissions.Add (key, Read | Write | StorageAccessPermissions.Share);
                return Read | Write | StorageAccessPermissions.Share;
            }

            // No share id specified, and is not the owner of this instance -> has no access to the library.
            if (nodeIDElements.Length < 2) {
                // This result is not cached, so a later call with the same key runs all the checks
                // again.
                return StorageAccessPermissions.None;
            }

            // if no permissions is cached, add them now
            foreach (Share share in shares) {
                // Takes the permissions of the user's first share whose type is CameraRollFolder
                // and caches them under this node's key.
                if (share.Type.Equals(CameraRollFolder)) {      
                    // Was this share previously cached?
                    StorageAccessPermissions storedPermissions;
                    if (CamerarollFolderPermissions.TryGetValue (key, out storedPermissions)) {
                        CamerarollFolderPermissions.Remove (key);
                        CamerarollFolderPermissions.Add (key, share.Permissions);
                    } else {
                        CamerarollFolderPermissions.Add (key, share.Permissions);
                    }
                    return share.Permissions;
                }
            }
            }
            // Reached when the user has no camera-roll share; None is not cached.
            return None;
        }

        /// <summary>
        /// Determines whether this instance is share. It determines this
        /// by checking whether the second id element is a guid.
        /// </summary>
        /// <value><c>true</c> if this instance is share; otherwise, <c>false</c>.</value>
        private bool IsShare
        {
            get
            {
                // True when the second non-empty id segment parses as a Guid: "inst/<guid>/..." is
                // a share, while "inst/cameraroll/..." is not. The id is split again on every
                // access.
                Guid idElement;
                string[] idElements = Id.Split(
                    new char[]{'/'},
                    StringSplitOptions.RemoveEmptyEntries);
                if (idElements.Length > 1 && Guid.TryParse(idElements[1], out idElement))
                {
                    return true;
                }
                return false;
            }

        }

        /// <summary>
        /// For photo nodes, tells if the photo file exist.
        /// </summary>
        /// <value><c>true</c> if exists; otherwise, <c>false</c>.</value>
        public override bool Exists { 
            get
            {
                // cameraroll/year-xxxx or virtual directories will do nor exist - always true, but
                // actual photos, check the file system.
                if (Type == FolderFileNodeType.Photo) {
                    if (string.IsNullOrEmpty (RealPath)) {
                        return false;
                    }
                    return File.Exists(RealPath);
                }
                return true;
            }
        }

        /// <summary>Fetch an image in a scaled format. Returns null if image could not be found.</summary>
        /// <returns>Image file as MemoryStream.</returns>
        public override Stream ScaledImage(int width, int height, bool keepAspectRatio, bool useDiskCache) {
            // No preview is produced for nodes that have none or whose file is missing.
            if (HasPreview == false || Exists == false)
                return null;

            if (useDiskCache) {
                // The cache id depends on the node id, size, crop flag and UpdatedAt, so a photo
                // with a newer UpdatedAt gets a fresh cache entry rather than the old image.
                string imageId = ImageCache.GetCachedImgId(Id, width, height, !keepAspectRatio, UpdatedAt);
                string filename = ImageCache.GetCachedImageFilename (imageId);

                // Add image to cache if it's not already in the cache
                if (String.IsNullOrEmpty(filename)) {
                    // The image is cropped when the aspect ratio is not kept. The rendered stream
                    // is disposed after being copied into the cache, and a null result leaves the
                    // cache empty.
                    using (Stream scaledImageStream = DependencyResolver.Resolver.Resolve<IImageFileReader>().ScaledImage(RealPath, keepAspectRatio, !keepAspectRatio, width, height))
                        if (scaledImageStream != null)
                            ImageCache.SetCachedImage (imageId, scaledImageStream);
                }

                // Looked up again because the entry may have just been written; if rendering
                // failed it is still empty and the method returns null. The returned stream allows
                // concurrent writes to and deletion of the cache file, and the caller must dispose
                // it.
                filename = ImageCache.GetCachedImageFilename (imageId);
                    
                // Retrieve from cache
                if (!String.IsNullOrEmpty(filename))
                    return new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
            } else {
            	// Without the cache, every call renders the image again and the caller owns the
            	// returned stream.
            	return DependencyResolver.Resolver.Resolve<IImageFileReader>().ScaledImage(RealPath, keepAspectRatio, !keepAspectRatio, width, height);
            }
            return null;
        }

        /// <summary>
        /// Loads the cameraroll folder children.
        /// </summary>
        /// <returns>The cameraroll folder children.</returns>
        TLAPIResponseFolderFileNode LoadCamerarollFolderChildren() {
            // Slot 0 holds the albums node, followed by one year node per key of the sorted year
            // dictionary, so three years give an array of four.
            TLAPIResponseDoubleIndexDictionary monthsAndYearsWithPhotos = PhotoLib.MonthsWithPhotosSorted(storageAccessProvider);
            if (monthsAndYearsWithPhotos.Result == TLAPIResult.Success && monthsAndYearsWithPhotos.DoubleIndexDictionary != null) {
                var nodesCount = monthsAndYearsWithPhotos.DoubleIndexDictionary.Keys.Count + 1;
                FolderFileNode [] nodes = new FolderFileNode[nodesCount];
                // Children are built through the full constructor, so each runs its own permission
                // check and count queries, and a year child also lists its months.
                CameraRollNode AlbumFilenode = new CameraRollNode (Id + "/albums", RequestAuthToken, photoDAL, storageAccessProvider.LocalInstanceOwnerId, storageAccessProvider, AlbumIndexer);
                AlbumFilenode.DocTypeName = TranslationGetter.Get ("Albums", RequestAuthToken.UserLanguage);
                nodes [0] = AlbumFilenode.ToFolderFileNode();

                int i = 1;
                foreach(var element in monthsAndYearsWithPhotos.DoubleIndexDictionary.Keys)
                {
                    CameraRollNode fileNode = new CameraRollNode(Id + "/year-" + element, RequestAuthToken, photoDAL, storageAccessProvider.LocalInstanceOwnerId, storageAccessProvider, AlbumIndexer);
                    fileNode.DocTypeName = TranslationGetter.Get ("Photos", RequestAuthToken.UserLanguage);
                    nodes [i] = fileNode.ToFolderFileNode();
                    i++;
                }
                return new TLAPIResponseFolderFileNode(TLAPIResult.Success ,nodes);
            } else {
                // A failed lookup passes the library's result code through with no nodes.
                return new TLAPIResponseFolderFileNode (monthsAndYearsWithPhotos.Result);
            }
        }

        /// <summary>
        /// Loads the album folder children.
        /// </summary>
        /// <returns>The album folder children.</returns>
        TLAPIResponseFolderFileNode LoadAlbumFolderChildren() {
            Guid shareId;
            // A ShareName that is not a Guid leaves shareId as Guid.Empty, which is passed on
            // unchanged.
            Guid.TryParse (ShareName, out shareId);
            // Offset 0 with a count of 999999 requests the album folders as a single page.
            TLAPIResponseFolderFileNode response = AlbumLibrary.GetAlbumFolders (AlbumIndexer, RequestAuthToken, storageAccessProvider.LocalInstanceId, 0, 999999, shareId);
            foreach (FolderFileNode node in response.ResultList) {
                node.DocTypeName = TranslationGetter.Get ("Album", RequestAuthToken.UserLanguage);
            }
            return response;
        }
        /// <summary>
        /// Loads the album children.
        /// </summary>
        /// <returns>The album children.</returns>
        List<FolderFileNode> LoadAlbumChildren () {
            AlbumLibrary albumLibrary = new AlbumLibrary(RequestAuthToken);
            Guid shareId;
            Guid.TryParse (ShareName, out shareId);
            PathHelper pathHelper = new PathHelper (Id);

            // The album is identified by the last segment of the id; a failed lookup yields null,
            // which GetChildren turns into BadRequest.
            TLAPIResponseFolderFileNode response = albumLibrary.GetPhotosInAlbum (AlbumIndexer, RequestAuthToken, storageAccessProvider.LocalInstanceId, shareId, pathHelper.LastSegment());
            if (response.Result == TLAPIResult.Success) {
                return response.ResultList.ToList();
            }
            else {
                return null;
            }
        }

        /// <summary>
        /// Loads the year children.
        /// </summary>
        /// <returns>The year children.</returns>
        List<FolderFileNode> LoadYearChildren() {
            List<FolderFileNode> fileNodes = new List<FolderFileNode>();
            // Segment 2 of the id, split with empty entries kept, is the year folder name,
            // compared with "year-" plus each dictionary key.
            string[] idArray = Id.Split ('/');
            TLAPIResponseDoubleIndexDictionary monthsAndYearsWithPhotos = PhotoLib.MonthsWithPhotosSorted(storageAccessProvider);
            var yearsWithMonths = monthsAndYearsWithPhotos.DoubleIndexDictionary;
            // Only the matching year contributes month nodes; if none matches, the list is empty
            // and GetChildren still reports Success.
            foreach (var year in yearsWithMonths) {
                var yearString = $"year-{year.Key}";
                if (yearString == idArray [2]) {
                    foreach (var month in year.Value) {
                        CameraRollNode fileNode;
                        // Each month child is a full node, so its constructor looks up that
                        // month's photo count.
                        fileNode = new CameraRollNode(Id + "/month-" + month.Key, RequestAuthToken, photoDAL, storageAccessProvider.LocalInstanceOwnerId, storageAccessProvider, AlbumIndexer);
                        fileNode.HasSubFolders = false;
                        fileNode.DocTypeName = TranslationGetter.Get ("Photos", RequestAuthToken.UserLanguage);
                        fileNodes.Add(fileNode.ToFolderFileNode());
                    }
                }
            }
            return fileNodes;
        }

        /// <summary>
        /// Year of this specific cameraroll node.
        /// </summary>
        /// <value>The year.</value>
        int Year {
            get {
                try {
                    // Strips the prefix from segment 2. A path that is too short throws
                    // IndexOutOfRangeException, which is logged; that case and a non-numeric value
                    // both give -1.
                    var year = Id.Split('/')[2].Replace("year-", String.Empty);
                    int yearInt;
                    if (int.TryParse(year, out yearInt)) {
                        return yearInt;
                    }
                } catch(Exception ex) {
                    Logging.LogError("CameraRollNode.Year: " + ex);
                }
                return -1;
            }
        }

        /// <summary>
        /// Month of this specific cameraroll node.
        /// </summary>
        /// <value>The month.</value>
        int Month {
            get {
                try {
                    // Uses the same parsing as Year, applied to segment 3; for example, "month-7"
                    // gives 7.
                    var month = Id.Split ('/') [3].Replace ("month-", String.Empty);
                    int monthInt;
                    if (int.TryParse(month, out monthInt)) {
                        return monthInt;
                    }
                } catch (Exception ex) {
                    Logging.LogError("CameraRollNode.Year: " + ex);
                }
                return -1;
            }
        }

        /// <summary>
        /// Loads the month children.
        /// </summary>
        /// <returns>The month children.</returns>
        List<FolderFileNode> LoadMonthChildren () {
            var pathSeg = Id.Split('/');
            Guid share = Guid.Empty;
            // Parses segment 1 as the share Guid; a non-Guid such as "cameraroll" leaves
            // Guid.Empty.
            Guid.TryParse (pathSeg[1], out share);
            int year = Year;
            int month = Month;
            // A value of -1 for either means the path is not a valid month folder; the method
            // returns null, which is mapped to BadRequest.
            if (year != -1 && month != -1) {
                PhotoLibrary photoLibrary = new PhotoLibrary(RequestAuthToken);
                // Fetches up to 99999 photos for that month, starting at offset 0.
                TLAPIResponseFolderFileNode result = photoLibrary.PhotosByMonth(year, month, 0, 99999, share, storageAccessProvider);
                return result.ResultList.ToList ();

            } else {
                return null;
            }
        }

        /// <summary>
        /// Gets my children.
        /// </summary>
        /// <returns>My children.</returns>
        public override TLAPIResponseFolderFileNode GetChildren() {
            // Photos and unresolved nodes have no children.
            if (!IsDirectory)
                return new TLAPIResponseFolderFileNode (TLAPIResult.BadRequest);
            switch (Type) {
            case CameraRoll:
                return LoadCamerarollFolderChildren ();
            case AlbumFolder:
                return LoadAlbumFolderChildren ();
            case AlbumFolderFile:
                return ChildrenResponse (LoadAlbumChildren());
            case YearFolder:
                // The year loader never returns null, so its list is wrapped directly.
                return new TLAPIResponseFolderFileNode (TLAPIResult.Success, string.Empty, LoadYearChildren());
            case MonthFolder:
                return ChildrenResponse (LoadMonthChildren());
            default:
                return new TLAPIResponseFolderFileNode (TLAPIResult.BadRequest);
            }
        }

        /// <summary>
        /// Maps a null list from a loader to BadRequest, and any list, including an empty one, to
        /// Success.
        /// </summary>
        private static TLAPIResponseFolderFileNode ChildrenResponse(List<FolderFileNode> children) {
            if (children == null) {
                return new TLAPIResponseFolderFileNode (TLAPIResult.BadRequest);
            }
            return new TLAPIResponseFolderFileNode (TLAPIResult.Success, string.Empty, children);
        }

        /// <summary>
        /// Gets the photo lib.
        /// </summary>
        /// <value>The photo lib.</value>
        PhotoLibrary PhotoLib {
            get {
                try {
                    // Created on first use and reused for the node's lifetime; an
                    // UnauthorizedAccessException during construction is rethrown with a fixed
                    // message.
                    if (_photoLib == null) {
                        _photoLib = new PhotoLibrary (RequestAuthToken);
                    }
                    return _photoLib;
                } catch (UnauthorizedAccessException) {
                    throw new UnauthorizedAccessException("Verified token not valid.");        
                }
            }
        }

        AlbumIndexer AlbumIndexer { get; set; }

        /// <summary>
        /// Entries the count.
        /// </summary>
        /// <value>The entries count.</value>
        long PhotoEntriesCount {
            get {
                // Queried from the database on each access, not cached.
                return photoDAL.NumberOfPhotos (storageAccessProvider.LocalInstanceId, RequestAuthToken);
            }
        }

        /// <summary>
        /// Gets the photo.
        /// </summary>
        /// <value>The photo.</value>
        Photo Photo {
            get {
                if (_photo == null) {
                    // Loaded once, on first access; long.Parse throws for a non-numeric last
                    // segment, which a node typed Photo cannot have because the constructor
                    // already parsed it.
                    _photo = photoDAL.GetPhoto(long.Parse(PhotoID), storageAccessProvider.LocalInstanceId);
                }
                return _photo;
            }
        }

        /// <summary>
        /// Gets the real path.
        /// </summary>
        /// <value>The real path.</value>
        string RealPath { 
            get {
                // Null when the database has no record for the photo id.
                if (Photo != null)
                    return Photo.Path;
                return null;
            }
        }

        string PhotoID
        {
            get
            {
                // Takes the last non-empty segment, so a trailing slash does not change the
                // result.
                string[] elements = Id.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                return elements.Last();
            }
        }

        private static int SplitStringAndGiveInt(string parameterOfUrl) {
            // For example, "month-07" splits into "month" and "07" and returns 7; a value with no
            // digits after the last hyphen returns 0, because TryParse sets 0 on failure.
            string[] parameterizedString = parameterOfUrl.Split('-');
            int outputInt;
            int.TryParse(parameterizedString.Last(), out outputInt);
            return outputInt;
        }

        public override TLAPIResponseCreateShares CreateShare(string[] shareReceiverEmails, StorageAccessPermissions access) {
            // The DataAccess is opened for the instance named in the node path and disposed once
            // the share is created; the share is recorded with the CameraRoll type and titled with
            // this node's Title.
            using (DataAccess DAL = new DataAccess(FolderFileNode.InstanceIDFromNodePath(Id), RequestAuthToken)) {
                return base.CreateShare(shareReceiverEmails, access, CameraRoll, Title, "cameraroll", DAL);
            }
        }
        #region Unsupported methods in CameraRollNode.

        /// <summary>
        /// Overwrite, directory creation and rename are refused with failure results and change
        /// nothing.
        /// </summary>
        public override TLAPIResponse SetFileContents (Stream fileContents, DateTime mtime, SALMoveCopyState fileOperationState) {
            return new TLAPIResponse (TLAPIResult.CanNotReplace, "Cannot replace cameraroll node.");
        }

        public override TLAPIResponseBool CreateDirectory() {
            return new TLAPIResponseBool (TLAPIResult.NoneModified, false, "Cannot create directory on cameraroll node");
        }

        public override TLAPIResponseBool Rename (string newName) {
            return new TLAPIResponseBool (TLAPIResult.CanNotReplace, false, "Cannot rename cameraroll node.");
        }

        #endregion

        #region Supported methods in the CameraRollNode. Can delete and read a photo.

        public override TLAPIResponse Delete(bool moveToRecycleBin) {
            try {
                // Removes the photo file from disk only; any failure, including a null path when
                // no record exists, is reported as PermissionDenied with the exception message.
                global::System.IO.File.Delete (RealPath);
                return new TLAPIResponse (TLAPIResult.Success);
            } catch (Exception e) {
                return new TLAPIResponse (TLAPIResult.PermissionDenied, e.Message);
            }
        }

        /// <summary>
        /// Gets the contents of the file.
        /// </summary>
        /// <returns>The file contents.</returns>
        public override Stream ReadFile() {
            try {
                // Opens a read-only stream that lets others read but not write the file, and the
                // caller must dispose it; any failure is logged and returns null.
                return new FileStream (RealPath, FileMode.Open, FileAccess.Read, FileShare.Read);
            } catch (Exception e) {
                Logging.LogError ("CameraRollNode: Could not read stream: {0}.", e.Message);
                return null;
            }
        }

        #endregion
    }
}
