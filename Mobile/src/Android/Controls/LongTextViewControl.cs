/*
 * Xamarin.Forms view that only carries the lines and text colour LongTextViewRenderer reads when
 * it builds its native list; it returns itself as View.
 */
using BaseServer.MetaDataTypes;
using Mobile.Controls;
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using MobileInterfaces;
using Xamarin.Forms;

namespace Mobile.Android.Controls
{
    class LongTextViewControl : View, ILongTextViewControl
    {
        public View View
        {
            get { return this; }
        }

        public string[] Lines { get; set; }
        public Xamarin.Forms.Color TextColor { get; set; }
    }
}
