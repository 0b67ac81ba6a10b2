/*
 * Xamarin.Forms view that carries the path of a PDF to show and turns a single tap into a
 * callback.
 */
using System;

using Xamarin.Forms;
using MobileInterfaces.Controls;

using Mobile.Interfaces;

namespace Mobile.Controls
{
    class PdfControl : View, IGestureListener, IPdfControl
    {
        private string _fileName;

        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                // Assigning the same value again raises nothing; only a real change notifies
                // listeners of "FileName".
                if (_fileName != value)
                {
                    _fileName = value;
                    OnPropertyChanged("FileName");
                }
            }
        }

        public Action TapHandler { get; set; }

        /// <summary>
        /// The type is compared with ==, so only exactly SingleTap counts; Swipe | SingleTap
        /// returns false. The method returns true (consumed) only when a handler is set, and
        /// direction is ignored.
        /// </summary>
        public bool ProcessGesture(GestureType type, SwipeDirection direction = SwipeDirection.None)
        {
            if (type == GestureType.SingleTap && TapHandler != null)
            {
                TapHandler();
                return true;
            }
            return false;
        }
    }
}
