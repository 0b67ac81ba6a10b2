/*
 * Colour as four integer channels: red, green, blue and alpha.
 */
using Xamarin.Forms;

namespace Mobile.Extensions
{
    struct RGBA
    {
        internal int R;
        internal int G;
        internal int B;
        internal int A;
    }
}
