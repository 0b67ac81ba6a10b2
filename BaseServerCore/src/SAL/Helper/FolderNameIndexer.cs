/*
 * Builds an index of folders on demand from a flat list of slash-separated file paths and file
 * ids, which a subclass supplies through GetData. Paths are sorted, and each run of entries
 * sharing a parent path becomes one numbered folder with a short unique title taken from its last
 * segments. Every public query rebuilds the index first while the dirty flag is set, and SetDirty
 * only sets that flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BaseServer.Core.SAL.Helper
{
    /// <summary>
    /// A generic class to index a folder structure based on its name
    /// </summary>
    public abstract class FolderNameIndexer
    {
        /// <summary>
        /// Maps a title to the parent segments not yet used in that title, plus the folder number;
        /// those spare segments lengthen the title on a later collision.
        /// </summary>
        private Dictionary<string, Tuple<string[], long>> folderNameIndex;

        private Dictionary<long, List<long>> fileIDIndex;

        private Dictionary<long, long> folderIDIndex;

        /// <summary>
        /// Keeps counting across rebuilds, because IndexFiles clears the dictionaries but not this
        /// counter; a number is used up even when the name map rejects the folder.
        /// </summary>
        private long folderID;
        /// <summary>
        /// Stays true until a rebuild succeeds, so a null result from GetData leaves the old index
        /// in place and is retried on the next query.
        /// </summary>
        private bool dirty;

        /// <summary>
        /// Implementor must override this to supply the file paths and file ids to index
        /// </summary>
        protected abstract List<Tuple<string, long>> GetData();

        public FolderNameIndexer()
        {
            folderNameIndex = new Dictionary<string, Tuple<string[], long>>();
            fileIDIndex = new Dictionary<long, List<long>>();
            folderIDIndex = new Dictionary<long, long>();
            folderID = 0;
            dirty = true;
        }

        /// <summary>
        /// Recursively insert a new title into the dictionary. ReMap item if collision occurs.
        /// </summary>
        /// <param name="pathSegments">Folder names</param>
        /// <param name="currentFolderID">Id Parent folder</param>
        private bool InsertRecursivelyIntoNameMap(string[] pathSegments, long currentFolderID, string currentPath)
        {
            // Returns false when no segments are left to extend the title, which means this entry
            // cannot be made unique.
            if (currentPath == null || pathSegments.Length == 0)
            {
                return false;
            }
            if (string.IsNullOrEmpty(currentPath))
            {
                currentPath = pathSegments[pathSegments.Length - 1];
            }
            else
            {
                // Titles grow leftward with spaces: segments [a, x] give 'x' first and 'a x' after
                // one collision.
                currentPath = pathSegments[pathSegments.Length - 1] + " " + currentPath;
            }
            Array.Resize(ref pathSegments, pathSegments.Length - 1);
            Tuple<string[], long> colliding;
            if (!folderNameIndex.TryGetValue(currentPath, out colliding))
            {
                var toInsert = new Tuple<string[], long>(pathSegments, currentFolderID);
                folderNameIndex.Add(currentPath, toInsert);
                return true;
            }

            /// We got a name collision, rename both now!
            folderNameIndex.Remove(currentPath);
            // For folders a/x then b/x, a/x moves from 'x' to 'a x' and the new folder becomes 'b
            // x'. An older entry with nothing left keeps the short title.
            if (!InsertRecursivelyIntoNameMap(colliding.Item1, colliding.Item2, currentPath))
            {
                folderNameIndex.Add(currentPath, colliding);
            }
            return InsertRecursivelyIntoNameMap(pathSegments, currentFolderID, currentPath);
        }

        private bool AddNewPathToNameMap(string[] pathSegments)
        {
            folderID++;
            return InsertRecursivelyIntoNameMap(pathSegments, folderID, string.Empty);
        }

        private bool IndexFiles(List<Tuple<string, long>> indexingValues)
        {
            // A null input returns before clearing, leaving the previous index intact.
            if (indexingValues == null)
            {
                return false;
            }
            /// Clear index
            folderNameIndex.Clear();
            fileIDIndex.Clear();
            folderIDIndex.Clear();
            var comparer = new Comparison<Tuple<string, long>>((Tuple<string, long> a, Tuple<string, long> b) =>
            {
                return string.Compare(a.Item1, b.Item1, StringComparison.Ordinal);
            });
            // A new folder starts only when an entry's parent path differs from the previous
            // entry's, so grouping depends on this ordinal sort order.
            indexingValues.Sort(comparer);
            string lastPath = string.Empty;
            foreach (var sampleIDFullPath in indexingValues)
            {
                var sampleSegments = sampleIDFullPath.Item1.Split('/');
                if (sampleSegments.Length == 0)
                {
                    continue;
                }
                string newCurrentPath = string.Empty;
                // Rebuilds the parent path with a trailing slash, so 'a/b/f.jpg' gives 'a/b/'; a
                // path without '/' gets no segments and never gets a folder.
                for (int i = 0; i < sampleSegments.Length - 1; i++)
                {
                    newCurrentPath = newCurrentPath + sampleSegments[i] + "/";
                }
                Array.Resize(ref sampleSegments, sampleSegments.Length - 1);
                if (lastPath != newCurrentPath)
                {
                    lastPath = newCurrentPath;
                    // lastPath is already updated, so the later files of a rejected folder find no
                    // list under its number and are dropped too.
                    if (!AddNewPathToNameMap(sampleSegments))
                    {
                        continue;
                    }
                    try
                    {
                        var fileIDList = new List<long>();
                        fileIDList.Add(sampleIDFullPath.Item2);
                        folderIDIndex.Add(sampleIDFullPath.Item2, folderID);
                        fileIDIndex.Add(folderID, fileIDList);
                    }
                    catch (Exception)
                    { }
                }
                else
                {
                    /// Add file id to folder index
                    try
                    {
                        List<long> fileIDList;
                        // folderID still holds the number of the folder just started, which is
                        // this entry's folder because its parent path is unchanged.
                        if (fileIDIndex.TryGetValue(folderID, out fileIDList))
                        {
                            fileIDList.Add(sampleIDFullPath.Item2);
                            folderIDIndex.Add(sampleIDFullPath.Item2, folderID);
                        }
                    }
                    catch (Exception)
                    { }
                }
            }
            return true;
        }

        public long GetNumberOfFolders()
        {
            if (dirty)
            {
                dirty = !IndexFiles(GetData());
            }
            return folderNameIndex.Count;
        }


        /// <summary>
        /// For each title that has files, returns up to count ids: the first ones in path order, or
        /// a random pick without repeats. A count of zero or less gives empty lists.
        /// </summary>
        public Dictionary<string, List<long>> GetSampleIDFolderIndex(int count, bool random = true)
        {
            if (dirty)
            {
                dirty = !IndexFiles(GetData());
            }
            var dictionary = new Dictionary<string, List<long>>();
            foreach (KeyValuePair<string, Tuple<string[], long>> item in folderNameIndex)
            {
                string key = item.Key;
                var random2 = new Random(Guid.NewGuid().GetHashCode());
                List<long> list;
                if (fileIDIndex.TryGetValue(item.Value.Item2, out list))
                {
                    var list2 = new List<long>();
                    for (int j = 0; j < Math.Min(count, list.Count); j++)
                    {
                        if (!random)
                        {
                            list2.Add(list[j]);
                        }
                        else
                        {
                            int num;
                            do
                            {
                                num = random2.Next(0, list.Count);
                            }
                            while (list2.Contains(list[num]));
                            list2.Add(list[num]);
                        }
                    }
                    dictionary.Add(key, list2);
                }
            }
            return dictionary;
        }

        public long GetNumFilesInFolder(string folderTitle)
        {
            return GetFilesInFolder(folderTitle).Count;
        }

        /// <summary>
        /// An unknown title gives a new empty list; a known one returns the stored list itself, so
        /// changing it alters the index until the next rebuild.
        /// </summary>
        public List<long> GetFilesInFolder(string folderTitle)
        {
            if (dirty)
            {
                dirty = !IndexFiles(GetData());
            }
            Tuple<string[], long> tuple;
            if (!folderNameIndex.TryGetValue(folderTitle, out tuple))
            {
                return new List<long>();
            }
            long item = tuple.Item2;
            List<long> result;
            if (!fileIDIndex.TryGetValue(item, out result))
            {
                return new List<long>();
            }
            return result;
        }

        /// <summary>
        /// Only marks the index; the rebuild from GetData happens in the next query.
        /// </summary>
        public void SetDirty()
        {
            dirty = true;
        }
    }
}
