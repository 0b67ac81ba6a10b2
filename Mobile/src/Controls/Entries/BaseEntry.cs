/*
 * Entry controls that expose Xamarin.Forms Entry members through the IEntry interface. BaseEntry
 * starts white, with title and hint colours derived from that background, and forwards each IEntry
 * member to the matching Entry property, event or method. BigEntry fills the width at the metrics'
 * big-entry height and ignores images instead of throwing. It also re-implements IEntry.IsEnabled
 * so that disabling through the interface dims the text.
 */
using System;
using MobileInterfaces;
using Xamarin.Forms;
using Mobile.Extensions;
using SharedClasses;
using Mobile.MobileDependencyServices;

namespace Mobile.Controls.Entries
{
    internal class BaseEntry : Entry, IEntry
    {
        public BaseEntry()
            : base()
        {
            // Background is set first because the next two lines derive their colours from it.
            BackgroundColor = Color.White;
            TextColor = BackgroundColor.TitleTextColorForThisBackground();
            PlaceholderTextColor = BackgroundColor.HintTextColorForThisBackground();
        }

        /// <summary>
        /// Setting an image throws here; subclasses override it, as BigEntry does to ignore the
        /// value.
        /// </summary>
        public virtual ImageSource ImgSrc
        {
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Plain CLR property, not a bindable one; it stores the hint colour chosen in the
        /// constructors.
        /// </summary>
        public Color PlaceholderTextColor { get; set; }

        Color IEntry.BackgroundColor
        {
            get
            {
                return BackgroundColor;
            }
            set
            {
                BackgroundColor = value;
            }
        }

        Color IEntry.TextColor
        {
            get
            {
                return TextColor;
            }
            set
            {
                TextColor = value;
            }
        }

        string IEntry.Placeholder
        {
            set
            {
                Placeholder = value;
            }
        }

        bool IEntry.IsPassword
        {
            set
            {
                IsPassword = value;
            }
        }

        bool IEntry.IsEnabled
        {
            set
            {
                IsEnabled = value;
            }
        }

        Keyboard IEntry.Keyboard
        {
            set
            {
                Keyboard = value;
            }
        }

        string IEntry.Text
        {
            get
            {
                return Text;
            }
        }

        bool IEntry.Focus()
        {
            return Focus();
        }

        event EventHandler IEntry.Completed
        {
            add
            {
                Completed += value;
            }
            remove
            {
                Completed -= value;
            }
        }
    }

    /// <summary>
    /// Listing IEntry again lets this class re-implement IEntry.IsEnabled, while the other IEntry
    /// members still map to BaseEntry's explicit implementations.
    /// </summary>
    internal class BigEntry : BaseEntry, IEntry
    {
        public BigEntry()
            : base()
        {
            IMetrics metrics = DependencyResolver.Resolver.Resolve<IMetrics>();
            HorizontalOptions = LayoutOptions.FillAndExpand;
            HeightRequest = metrics.BigEntryHeight;
            TextColor = Color.White.TitleTextColorForThisBackground();
            PlaceholderTextColor = Color.White.HintTextColorForThisBackground();
        }

        public override ImageSource ImgSrc
        {
            set
            {

            }
        }

        public string Hint
        {
            set
            {
                Placeholder = value;
            }
        }

        /// <summary>
        /// Reached through IEntry: a disabled entry gets the detail colour and an enabled one the
        /// title colour, both computed for a white background.
        /// </summary>
        bool IEntry.IsEnabled
        {
            set
            {
                IsEnabled = value;
                if (!value)
                    TextColor = Color.White.DetailTextColorForThisBackground();
                else
                    TextColor = Color.White.TitleTextColorForThisBackground();
            }
        }
    }
}
