/*
 * Gesture kinds as bit flags: None is zero, and Swipe and SingleTap are separate bits.
 */
using System;

namespace Mobile.Controls
{
    [Flags]
    public enum GestureType
    {
        None = 0,
        Swipe = 1,
        SingleTap = 2
    }
}
