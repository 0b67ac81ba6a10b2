/*
 * Formats seconds as zero-padded minutes and seconds, for example 125 becomes 02:05.
 */
namespace Mobile.Helper
{
    static class FormatHelper
    {
        internal static string SecsToString(int sec)
        {
            // Minutes are not wrapped into hours, so 3725 gives 62:05.
            int minutes = sec / 60;
            int secs = sec % 60;

            return minutes.ToString("00") + ":" + secs.ToString("00");
        }
    }
}
