/*
 * Serves camera roll queries on Android from two static dictionaries keyed by MediaStore image ID:
 * one holds a prepared FolderFileNode per photo, the other holds the file path. InitIfNotDone
 * fills both once, on the first call to GetPhotos, GetPhotosByMonth, MonthsWithPhotos or
 * NumberOfPhotos. The other methods read the dictionaries without loading them, so before that
 * first load they find nothing. All month grouping and each Photo.DateTaken come from the node's
 * UpdatedAt, not from the raw date taken.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Android.Content;
using Android.Database;
using Android.Provider;

using BaseServer.Core.SAL;
using BaseServer.TransportObjects.FilesFolders;

using SharedClasses.DependencyResolver;
using SharedClasses.Defines;
using SharedClasses.Helper;
using SharedClasses.Models;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace Components.Cameraroll.Classes.Platforms.Database
{
    internal class CameraRollDatabase : ICameraRollDatabase
    {
        /// <summary>
        /// Volatile so a thread that skips the lock sees the flag only after the dictionaries were
        /// filled.
        /// </summary>
        private static volatile bool initDone;
        private static readonly object initLock = new object();

        /// <summary>
        /// Written only inside InitIfNotDone, together with paths, so both hold the same set of
        /// keys.
        /// </summary>
        private static readonly Dictionary<long, FolderFileNode> children = new Dictionary<long, FolderFileNode>();
        private static readonly Dictionary<long, string> paths = new Dictionary<long, string>();

        /// <summary>
        /// Checks only the cached ID, so a file removed after loading still counts as existing;
        /// localInstanceId is not used.
        /// </summary>
        public bool PhotoExists(Photo photo, Guid localInstanceId)
        {
            return children.ContainsKey(photo.ID);
        }

        /// <summary>
        /// Returns the shared cached instance, not a copy, so the Permissions and Id set here also
        /// change what earlier callers hold for this photo.
        /// </summary>
        public FolderFileNode GetFolderFileNode(long photoId, Guid localInstanceId, string language, Guid shareId)
        {
            if (!children.ContainsKey(photoId)) return null;

            bool isOwnerAccess = true;
            string rootSegment;
            if (shareId != Guid.Empty)
            {
                rootSegment = shareId.ToString("N");
                isOwnerAccess = false;
            } else
            {
                rootSegment = "cameraroll";
            }

            FolderFileNode node = children[photoId];
            if (isOwnerAccess)
            {
                // Direct access gets READ, WRITE and CREATE, while access through a share gets
                // READ only.
                node.Permissions = StorageAccessPermissions.READ | StorageAccessPermissions.WRITE | StorageAccessPermissions.CREATE;
            }
            else node.Permissions = StorageAccessPermissions.READ;

            // For example, photo 42 without a share gives the instance ID in "N" form followed by
            // "/cameraroll/42".
            node.Id = $"{localInstanceId.ToString("N")}/{rootSegment}/{photoId}";

            return node;
        }

        /// <summary>
        /// Double-checked lock: the outer test avoids locking once loading is done, and the inner
        /// test stops a thread that waited on the lock from querying again. The token only sets the
        /// language for DocTypeName on the first load. Later calls reuse that data and never pick
        /// up MediaStore changes.
        /// </summary>
        private static void InitIfNotDone(VerifiedAuthenticationToken token)
        {
            if (!initDone)
            {
                lock (initLock)
                {
                    if (!initDone)
                    {
                        Context context = Android.App.Application.Context;
                        ContentResolver resolver = context.ContentResolver;

                        string[] columns = new string[] { MediaStore.Images.ImageColumns.Id, MediaStore.Images.ImageColumns.Data, MediaStore.Images.ImageColumns.Size, MediaStore.Images.ImageColumns.DateTaken, MediaStore.Images.ImageColumns.DateModified };

                        using (ICursor cursor = resolver.Query(MediaStore.Images.Media.ExternalContentUri, columns, null, null, $"{MediaStore.Images.ImageColumns.DateTaken} DESC"))
                        {
                            // A null or empty cursor leaves the dictionaries empty, yet initDone
                            // is still set, so no retry follows.
                            if (cursor != null && cursor.MoveToFirst())
                            {
                                int idColumn = cursor.GetColumnIndexOrThrow(MediaStore.Images.ImageColumns.Id);
                                int pathColumn = cursor.GetColumnIndexOrThrow(MediaStore.Images.ImageColumns.Data);
                                int sizeColumn = cursor.GetColumnIndexOrThrow(MediaStore.Images.ImageColumns.Size);
                                int dateTakenColumn = cursor.GetColumnIndexOrThrow(MediaStore.Images.ImageColumns.DateTaken);
                                int dateModifiedColumn = cursor.GetColumnIndexOrThrow(MediaStore.Images.ImageColumns.DateModified);

                                do
                                {
                                    string path = cursor.GetString(pathColumn);
                                    // Rows whose file is missing on disk are skipped, which keeps
                                    // every cached path pointing to an existing file at load time.
                                    if (File.Exists(path))
                                    {
                                        long id = cursor.GetLong(idColumn);

                                        FolderFileNode node = new FolderFileNode();
                                        node.Type = FolderFileNode.FolderFileNodeType.FILE;
                                        node.FileSize = cursor.GetInt(sizeColumn);
                                        node.ImagePreview = true;
                                        node.IsDirectory = false;
                                        node.Permissions = StorageAccessPermissions.READ | StorageAccessPermissions.WRITE | StorageAccessPermissions.CREATE;
                                        node.AddProperty(FolderFileNode.FolderFileProperty.DATE_TAKEN, DateTimeExtensions.FromUnixTime(cursor.GetLong(dateTakenColumn)));
                                        node.UpdatedAt = DateTimeExtensions.FromUnixTime(cursor.GetLong(dateModifiedColumn));
                                        // UpdatedAt becomes the later of the modified and taken
                                        // times. If the modified time is earlier than the date
                                        // taken, the date taken is used.
                                        if (node.UpdatedAt < FolderFileNode.DateTimeFromString(node.Properties[FolderFileNode.FolderFileProperty.DATE_TAKEN]))
                                        {
                                            node.UpdatedAt = FolderFileNode.DateTimeFromString(node.Properties[FolderFileNode.FolderFileProperty.DATE_TAKEN]);
                                        }
                                        // For example, "/sdcard/DCIM/img.JPG" gives ".JPG" and the
                                        // title "img.JPG". A path with no dot yields "." plus the
                                        // whole path.
                                        string fileExtension = $".{path.Split('.').Last()}";
                                        node.DocTypeName = FileType.GetFileType(fileExtension, token.UserLanguage);
                                        node.Title = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Last();

                                        // An ID seen twice overwrites the earlier entry instead of
                                        // throwing.
                                        paths[id] = path;
                                        children[id] = node;
                                    }
                                } while (cursor.MoveToNext());
                            }

                            cursor?.Close();
                        }

                        // Set only after the whole cursor was read. If the query throws, the flag
                        // stays false and the next call tries again.
                        initDone = true;
                    }
                }
            }
        }

        public List<Photo> GetPhotos(Guid localInstanceId, VerifiedAuthenticationToken token)
        {
            InitIfNotDone(token);
            // DateTaken is filled from UpdatedAt, the later of the two MediaStore times.
            return children.Select(entry => new Photo { ID = entry.Key, Path = paths[entry.Key], DateTaken = entry.Value.UpdatedAt }).ToList();
        }

        public List<Photo> GetPhotosByMonth(int year, int month, Guid localInstanceId, VerifiedAuthenticationToken token)
        {
            InitIfNotDone(token);
            // Matches on UpdatedAt's year and month, so a photo edited after being taken can land
            // in a later month.
            return children.Where(entry => entry.Value.UpdatedAt.Year == year && entry.Value.UpdatedAt.Month == month).Select(entry => new Photo { ID = entry.Key, Path = paths[entry.Key], DateTaken = entry.Value.UpdatedAt }).ToList();
        }

        /// <summary>
        /// Builds year to month to count. For example, three photos updated in March and one in May
        /// of the same year give {year: {3: 3, 5: 1}}.
        /// </summary>
        public Dictionary<int, Dictionary<int, int>> MonthsWithPhotos(Guid localInstanceId, VerifiedAuthenticationToken token)
        {
            InitIfNotDone(token);
            Dictionary<int, Dictionary<int, int>> result = new Dictionary<int, Dictionary<int, int>>();
            foreach (var child in children.Values)
            {
                int year = child.UpdatedAt.Year;
                int month = child.UpdatedAt.Month;

                if (!result.Keys.Contains(year))
                {
                    result.Add(year, new Dictionary<int, int>());
                }

                Dictionary<int, int> forMonth = result[year];
                if (!forMonth.ContainsKey(month))
                {
                    forMonth.Add(month, 1);
                } else
                {
                    forMonth[month]++;
                }
            }

            return result;
        }

        /// <summary>
        /// Does not trigger loading, so this returns an empty list until one of the loading methods
        /// has run.
        /// </summary>
        public List<Tuple<string, long>> GetPhotoPathIds(Guid localInstanceId)
        {
            List<Tuple<string, long>> result = new List<Tuple<string, long>>();
            foreach (var child in children)
            {
                Tuple<string, long> data = new Tuple<string, long>(paths[child.Key], child.Key);
                result.Add(data);
            }

            return result;
        }

        /// <summary>
        /// Returns null for an ID that is not cached.
        /// </summary>
        public Photo GetPhoto(long photoId, Guid localInstanceId)
        {
            if (paths.ContainsKey(photoId) && children.ContainsKey(photoId))
            {
                return new Photo { ID = photoId, Path = paths[photoId], DateTaken = children[photoId].UpdatedAt };
            }

            return null;
        }

        /// <summary>
        /// Counts only rows whose file existed when the cache was loaded.
        /// </summary>
        public long NumberOfPhotos(Guid localInstanceId, VerifiedAuthenticationToken token)
        {
            InitIfNotDone(token);
            return children.Count;
        }

        /// <summary>
        /// No key check: an unknown ID throws KeyNotFoundException from the dictionary indexer, and
        /// an empty ID list yields an empty result.
        /// </summary>
        public List<Photo> GetPhotosByIds(List<long> photoIndices, Guid instanceID)
        {
            return photoIndices.Select(index => new Photo { ID = index, Path = paths[index], DateTaken = children[index].UpdatedAt }).ToList();
        }
    }
}
