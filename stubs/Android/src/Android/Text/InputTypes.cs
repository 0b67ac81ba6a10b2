// Stand-in for the Android host: android.text input types, with Android's values.
using System;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 0x01,
        TextVariationPassword = 0x80
    }
}
