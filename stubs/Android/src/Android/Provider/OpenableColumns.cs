// Stand-in for the Android host: the columns every openable document offers.
namespace Android.Provider
{
    public static class OpenableColumns
    {
        public const string DisplayName = "_display_name";
    }
}
