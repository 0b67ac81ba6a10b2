/*
 * Receives gestures and returns true when the gesture was handled.
 */
using Mobile.Controls;

namespace Mobile.Interfaces
{
    interface IGestureListener
    {
        bool ProcessGesture(GestureType type, SwipeDirection direction = SwipeDirection.None);
    }
}
