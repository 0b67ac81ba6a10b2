/*
 * Holds a slash-separated path as one normalized string and offers segment reads, in-place edits
 * and prefix comparisons on it, plus a static search for an unused file name on disk. The
 * constructor and the edit methods normalize through ValidatePath, so the stored path uses only
 * '/' and has no slash at either end. Each query splits that string on '/' again, and the parent
 * and containment checks build on SegmentCount and Segment.
 */
using System;
using System.IO;
using System.Linq;

namespace SharedClasses.Helper
{
    public class PathHelper : Interfaces.IDeepCloneable<PathHelper>
    {
        /// <summary>
        /// Never null, because the constructor replaces null with an empty string before
        /// normalizing.
        /// </summary>
        private string path;

        public PathHelper(String raldelixPath)
        {
            path = raldelixPath;
            if (path == null) path = String.Empty;
            ValidatePath();
        }

        /// <summary>
        /// Returns path/filename when no file exists there; otherwise tries "name (1).ext", then
        /// "name (2).ext", and so on, until one is free.
        /// </summary>
        public static string FindFreeFilepath(String path, String filename)
        {
            if (!(new FileInfo(System.IO.Path.Combine(path, filename)).Exists))
            {
                return System.IO.Path.Combine(path, filename);
            }
            
            String fn = filename;
            String extension = string.Empty;
            // Searching from index 1 keeps a leading dot as part of the name. Everything from the
            // next dot onward is the extension, so "a.tar.gz" splits into "a" and ".tar.gz".
            int p = filename.IndexOf(".", 1, StringComparison.Ordinal);
            if (p > 0)
            {
                extension = filename.Substring(p);
                fn = filename.Substring(0, p);
            }

            int i = 0;
            while (true)
            {
                i++;
                
                string newPath = fn + " ({0})".Replace("{0}", i.ToString()) + extension;
                string combinedPath = System.IO.Path.Combine(path, newPath);

                // FileInfo.Exists is true only for files, so a directory with the candidate name
                // does not block it.
                if (!(new FileInfo(combinedPath).Exists))
                {
                    return System.IO.Path.Combine(path, newPath);
                }
            }
        }

        public String Path { get { return path; } }

        /// <summary>
        /// For "a/b/c" this is Segments(0, 1), giving "a/b". A path with one segment or none yields
        /// an empty string, because last &lt; first.
        /// </summary>
        public String ParentPath()
        {
            return Segments(0, SegmentCount() - 2);
        }

        public String LastSegment()
        {
            String[] pathParts = path.Split('/');
            String result = pathParts.Last();
            return result;
        }

        public String FirstSegment()
        {
            return Segment(0);
        }

        public String Segment(int segmentNumber)
        {
            String[] pathParts = path.Split('/');
            // segmentNumber must be non-negative; an index past the end gives an empty string.
            if (pathParts.Count() <= segmentNumber) return String.Empty;
            return pathParts[segmentNumber];
        }

        /// <summary>
        /// Joins segments first..last inclusive with '/'. An index past the end adds an empty part,
        /// but its separator is still written.
        /// </summary>
        public String Segments(int first, int last)
        {
            String temp = String.Empty;
            if (last < first) return String.Empty;
            for (int i = first; i <= last; i++)
            {
                temp += Segment(i);
                if (i < last) temp += "/";
            }

            return temp;
        }

        public void AddSegment(String segment)
        {
            PathHelper helper = new PathHelper(segment);
            // The segment is normalized first. The second ValidatePath strips the slash left when
            // path was empty: "" plus "x" gives "/x", which is stored as "x".
            path = path + "/" + helper.Path;
            ValidatePath();
        }

        public void AddSegmentFront(String segment)
        {
            PathHelper helper = new PathHelper(segment);
            path = helper.Path + "/" + path;
            ValidatePath();
        }

        public int SegmentCount()
        {
            // Without this check, splitting an empty string would yield one empty part and count
            // as 1.
            if (path.Length == 0) return 0;
            String[] pathParts = path.Split('/');
            return pathParts.Count();
        }

        /// <summary>
        /// A segment that parses to Guid.Empty also reads as false, since Empty is also the failure
        /// value.
        /// </summary>
        public bool IsGuidSegment(int segmentNumber)
        {
            if (GuidFromSegment(segmentNumber) != Guid.Empty)
                return true;

            return false;
        }

        public Guid GuidFromSegment(int segmentNumber)
        {
            // A number equal to the count passes this check, but Segment then returns an empty
            // string, which fails to parse.
            if (segmentNumber > SegmentCount()) return Guid.Empty;

            Guid g;
            if (Guid.TryParse(Segment(segmentNumber), out g)) return g;
            return Guid.Empty;
        }

        /// <summary>
        /// Turns backslashes into slashes, then trims leading spaces and slashes at both ends, so
        /// "\\a\\b\\" becomes "a/b". Returns true.
        /// </summary>
        private bool ValidatePath()
        {
            path = path.Replace('\\', '/');

            // remove spaces at the beginning
            path = path.TrimStart(' ');

            // remove slashes at both ends
            path = path.Trim('/');

            return true;
        }

        /// <summary>
        /// A one-segment or empty path becomes empty; "a/b/c" is rebuilt as "a/b".
        /// </summary>
        public bool RemoveLastSegmentOfPath()
        {
            String[] pathSplit = path.Split('/');
            if (pathSplit.Count() == 1)
            {
                path = String.Empty;
                return true;
            }

            if (pathSplit.Count() == 0)
                return false;

            path = String.Empty;

            for (int i = 0; i < pathSplit.Count() - 1; i++)
            {
                path += pathSplit[i];
                if (i < pathSplit.Count() - 2)
                    path += '/';
            }

            ValidatePath();

            return true;
        }

        /// <summary>
        /// "a/b/c" becomes "b/c"; a one-segment or empty path becomes empty.
        /// </summary>
        public bool RemoveFirstSegmentOfPath()
        {
            String[] pathSplit = path.Split('/');
            if (pathSplit.Count() == 1)
            {
                path = String.Empty;
                return true;
            }

            if (pathSplit.Count() == 0)
                return false;

            path = String.Empty;

            for (int i = 1; i < pathSplit.Count(); i++)
            {
                path += pathSplit[i];
                if (i < pathSplit.Count() - 1)
                    path += '/';
            }

            ValidatePath();

            return true;
        }

        /// <summary>
        /// True when every segment of containedPath equals this path's segment at the same
        /// position, compared with ordinal string equality. So "a/b/c" contains "a/b" but not
        /// "a/bc".
        /// </summary>
        public bool ContainsPath(PathHelper containedPath)
        {
            String[] pathSplit = path.Split('/');
            String[] testPathSplit = containedPath.path.Split('/');

            for (int i = 0; i < testPathSplit.Length; i++)
            {
                if (i >= pathSplit.Length)
                    return false;

                if (!(pathSplit[i] == testPathSplit[i]))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Needs a segment prefix plus strictly more segments: "a" is the parent of "a/b" but not
        /// of "a". An empty path fails ContainsPath against any non-empty child, so the
        /// SegmentCount() == 0 test makes it the parent of every non-empty path.
        /// </summary>
        public bool isParentPath(PathHelper childPath)
        {
            if ((SegmentCount() == 0 || childPath.ContainsPath(this)) && childPath.SegmentCount() > SegmentCount())
                return true;

            return false;
        }

        /// <summary>
        /// Drops the last segment of each id and keeps the result with the fewest segments, the
        /// first one on ties. For example, ["a/b/c", "a/d"] gives "a". An empty array leaves
        /// nothing chosen, and the final .Path throws.
        /// </summary>
        public static string GetTopmostParentPath(string[] idList)
        {
            PathHelper oldestParentPath = null;
            for (int i = 0; i < idList.Length; i++)
            {
                PathHelper pathHelper = new PathHelper(idList[i]);
                pathHelper.RemoveLastSegmentOfPath();

                if (oldestParentPath == null || oldestParentPath.SegmentCount() > pathHelper.SegmentCount())
                {
                    oldestParentPath = pathHelper;
                }
            }

            return oldestParentPath.Path;
        }
    }
}
