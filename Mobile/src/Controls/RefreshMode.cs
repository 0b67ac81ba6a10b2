/*
 * Refresh policy: never, once, or at regular intervals.
 */
namespace Mobile.Controls
{
    enum RefreshMode
    {
        Never,
        Once,
        Regularly
    }
}
