/*
 * Swipe directions as bit flags, one bit each; for example, Left | Up is 5.
 */
using System;

namespace Mobile.Controls
{
    [Flags]
    public enum SwipeDirection 
    {
        None = 0,
        Left = 1,
        Right = 2,
        Up = 4,
        Down = 8
    }
}
