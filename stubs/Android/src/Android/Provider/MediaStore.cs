// Stand-in for the Android host: the media store's image table names.
namespace Android.Provider
{
    public class MediaStore : Java.Lang.Object
    {
        public class Images : Java.Lang.Object
        {
            public static class ImageColumns
            {
                public const string Id = "_id";
                public const string Data = "_data";
                public const string DateModified = "date_modified";
                public const string DateTaken = "datetaken";
                public const string Size = "_size";
            }

            public class Media : Java.Lang.Object
            {
                public static Net.Uri ExternalContentUri { get; } = Net.Uri.Parse("content://media/external/images/media");
            }
        }
    }
}
