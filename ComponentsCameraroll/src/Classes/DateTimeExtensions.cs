/*
 * Turns a millisecond count since the Unix epoch into a UTC DateTime, and returns
 * DateTime.MinValue when AddMilliseconds would go past the range DateTime can hold.
 */
using System;

namespace Components.Cameraroll.Classes
{
    internal static class DateTimeExtensions
    {
        internal static DateTime FromUnixTime(long unixTime)
        {
            try
            {
                DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                return epoch.AddMilliseconds(unixTime);
            }
            catch (ArgumentOutOfRangeException)
            {
                return DateTime.MinValue;
            }
        }
    }
}
