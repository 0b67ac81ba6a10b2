// Stand-in for the Android host: the v4 support library's fragment transactions.
namespace Android.Support.V4.App
{
    public class FragmentTransaction : Java.Lang.Object
    {
    }
}
