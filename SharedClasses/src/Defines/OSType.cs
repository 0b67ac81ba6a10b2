/*
 * A device's operating system; Android and iOS each choose their own list icon.
 */
namespace SharedClasses.Defines
{
    public enum OSType
    {
        NONE = 0,
        Android = 1,
        iOS = 2,
        OFFLINE = 3
    }
}
