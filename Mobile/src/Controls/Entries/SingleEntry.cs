/*
 * Padded wrapper around an EntryWithLabel that forwards text, image, keyboard, hint and the
 * Completed event to it. Any other setting stays on the inner entry.
 */
using System;
using Mobile.MobileDependencyServices;
using Xamarin.Forms;
using SharedClasses;

namespace Mobile.Controls.Entries
{
    internal class SingleEntry : ContentView
    {
        /// <summary>
        /// Created in the constructor and set as Content; every forwarding member below depends on
        /// it.
        /// </summary>
        readonly EntryWithLabel entry;

        public SingleEntry()
        {
            IMetrics metrics = DependencyResolver.Resolver.Resolve<IMetrics>();
            Padding = metrics.ViewStackPadding;
            Content = entry = new EntryWithLabel();
        }

        public string Text
        {
            get
            {
                return entry.Text;
            }
            set
            {
                entry.Text = value;
            }
        }

        internal ImageSource ImgSrc
        {
            set
            {
                entry.ImgSrc = value;
            }
        }

        public Keyboard Keyboard
        {
            set
            {
                entry.Keyboard = value;
            }
        }

        public string Hint
        {
            set
            {
                entry.Placeholder = value;
            }
        }

        /// <summary>
        /// Handlers are attached to the inner entry, so a removal must pass the same delegate
        /// instance that was added.
        /// </summary>
        internal event EventHandler Completed
        {
            add
            {
                entry.Completed += value;
            }
            remove
            {
                entry.Completed -= value;
            }
        }
    }
}
