// Stand-in for the Android host: intents keep what is set on them, for the device to read.
using System.Collections.Generic;

namespace Android.Content
{
    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
        public const string ActionOpenDocument = "android.intent.action.OPEN_DOCUMENT";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraStream = "android.intent.extra.STREAM";

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        /// <summary>
        /// An intent for a component of the app: the class of an activity, service or receiver.
        /// </summary>
        public Intent(Context packageContext, System.Type type)
        {
            ComponentType = type;
            Component = new ComponentName(packageContext.PackageName, type.FullName);
        }

        public ComponentName Component { get; private set; }

        /// <summary>
        /// The class the intent names, for the host to create; null for an implicit intent.
        /// </summary>
        public System.Type ComponentType { get; private set; }

        public string Action { get; set; }

        public Net.Uri Data { get; set; }

        public string Type { get; set; }

        public string Package { get; private set; }

        /// <summary>
        /// Every extra put on the intent, by name.
        /// </summary>
        public Dictionary<string, object> Extras { get; } = new Dictionary<string, object>();

        public int GetIntExtra(string name, int defaultValue)
        {
            object value;
            return Extras.TryGetValue(name, out value) && value is int ? (int)value : defaultValue;
        }

        public string GetStringExtra(string name)
        {
            object value;
            return Extras.TryGetValue(name, out value) ? value as string : null;
        }

        public Intent PutExtra(string name, string value)
        {
            Extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, string[] value)
        {
            Extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, int value)
        {
            Extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, OS.IParcelable value)
        {
            Extras[name] = value;
            return this;
        }

        public Intent PutParcelableArrayListExtra(string name, IList<OS.IParcelable> value)
        {
            Extras[name] = value;
            return this;
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetDataAndType(Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action)
        {
            Actions.Add(action);
        }

        public List<string> Actions { get; } = new List<string>();

        public void AddAction(string action)
        {
            Actions.Add(action);
        }
    }

    /// <summary>
    /// Opens content by URI: file URIs are the files of this machine. The media store's image table
    /// lists the image files on the device's external storage, newest first.
    /// </summary>
    public class ContentResolver : Java.Lang.Object
    {
        public System.IO.Stream OpenInputStream(Net.Uri uri)
        {
            return System.IO.File.OpenRead(uri.Path);
        }

        public Database.ICursor Query(Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            if (uri.ToString() != Provider.MediaStore.Images.Media.ExternalContentUri.ToString())
            {
                return null;
            }
            var rows = new List<object[]>();
            var files = new List<string>(System.IO.Directory.EnumerateFiles(OS.Environment.ExternalStorageDirectory.Path, "*", System.IO.SearchOption.AllDirectories));
            files.Sort(System.StringComparer.Ordinal);
            for (int i = 0; i < files.Count; i++)
            {
                string extension = System.IO.Path.GetExtension(files[i]).ToLowerInvariant();
                if (extension != ".jpg" && extension != ".jpeg" && extension != ".png")
                {
                    continue;
                }
                var info = new System.IO.FileInfo(files[i]);
                long modified = new System.DateTimeOffset(info.LastWriteTimeUtc).ToUnixTimeSeconds();
                var row = new object[projection.Length];
                for (int c = 0; c < projection.Length; c++)
                {
                    switch (projection[c])
                    {
                        case Provider.MediaStore.Images.ImageColumns.Id: row[c] = (long)i + 1; break;
                        case Provider.MediaStore.Images.ImageColumns.Data: row[c] = info.FullName; break;
                        case Provider.MediaStore.Images.ImageColumns.Size: row[c] = info.Length; break;
                        case Provider.MediaStore.Images.ImageColumns.DateTaken: row[c] = modified * 1000; break;
                        case Provider.MediaStore.Images.ImageColumns.DateModified: row[c] = modified; break;
                    }
                }
                rows.Add(row);
            }
            int dateTaken = System.Array.IndexOf(projection, Provider.MediaStore.Images.ImageColumns.DateTaken);
            if (dateTaken >= 0)
            {
                rows.Sort((a, b) => ((long)b[dateTaken]).CompareTo((long)a[dateTaken]));
            }
            return new RowCursor(projection, rows);
        }

        private sealed class RowCursor : Java.Lang.Object, Database.ICursor
        {
            private readonly string[] columns;
            private readonly List<object[]> rows;
            private int position = -1;

            internal RowCursor(string[] columns, List<object[]> rows)
            {
                this.columns = columns;
                this.rows = rows;
            }

            public void Close()
            {
            }

            public int GetColumnIndexOrThrow(string columnName)
            {
                int index = System.Array.IndexOf(columns, columnName);
                if (index < 0)
                {
                    throw new System.ArgumentException("No column " + columnName);
                }
                return index;
            }

            public int GetInt(int columnIndex)
            {
                return System.Convert.ToInt32(rows[position][columnIndex]);
            }

            public long GetLong(int columnIndex)
            {
                return System.Convert.ToInt64(rows[position][columnIndex]);
            }

            public string GetString(int columnIndex)
            {
                return System.Convert.ToString(rows[position][columnIndex]);
            }

            public bool MoveToFirst()
            {
                position = 0;
                return rows.Count > 0;
            }

            public bool MoveToNext()
            {
                position++;
                return position < rows.Count;
            }
        }
    }
}
