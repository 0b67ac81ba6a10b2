// Stand-in for the Android host: android.webkit. The project only imports the namespace; a
// namespace of a referenced assembly exists only while it holds a type, hence this placeholder.
namespace Android.Webkit
{
    internal static class NamespacePlaceholder
    {
    }
}
