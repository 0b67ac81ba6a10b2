/*
 * Holds focus and selection flags for one list entry, derives a background colour from the two
 * flags, and derives the text colours from that background. Setting either flag raises change
 * events for the flag and for all three colours, because each colour depends on it. A selection
 * change also reaches the bound view before those events. Subclasses supply identity, ordering,
 * copying and the shown text.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using Xamarin.Forms;
using MobileInterfaces;
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using Mobile.Extensions;
using SharedClasses;

namespace Mobile.ViewModels
{
    //Note: IEquatable could be a problem when comparing lists of these types
    // https://msdn.microsoft.com/en-us/library/system.iequatable%28v=vs.110%29.aspx

    //This is the "meat" of the MVVM implementation (Model View ViewModel).
    abstract class BaseViewModel : IBaseViewModel, INotifyPropertyChanged, IComparable<BaseViewModel>, IEquatable<BaseViewModel>
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Resolved once when the type is initialised and shared by every instance, so the resolver
        /// must be ready before the class is first used.
        /// </summary>
        private static readonly IColors colors = DependencyResolver.Resolver.Resolve<IColors>();

        abstract public int CompareTo (BaseViewModel other);
        abstract public bool Equals (BaseViewModel vm2);
        abstract public void SetData (BaseViewModel data);
        abstract public BaseViewModel Copy ();
        abstract public string Id { get; }
        abstract public string Title { get; set; }
        abstract public string DetailText { get; set; }

        internal BaseViewModel (ISession session, ISelectableCollection collection)
        {
            Session = session;
            Collection = collection;
        }

        /// <summary>
        /// When no name is passed, the compiler fills in the calling member's name; the flag
        /// setters pass names explicitly because the colour names differ from the caller.
        /// </summary>
        public void NotifyPropertyChanged ([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged (new PropertyChangedEventArgs (propertyName));
        }
        protected virtual void OnPropertyChanged (PropertyChangedEventArgs e)
        {
            // Skips raising when nothing has subscribed.
            if (PropertyChanged != null)
                PropertyChanged (this, e);
        }

        public ISelectableCollection Collection { get; set; }
        internal ISelectableLayout BoundView { get; set; }

        public Xamarin.Forms.Color TitleTextColor {
            get {
                return BackgroundColor.TitleTextColorForThisBackground ();
            }
        }
        public Xamarin.Forms.Color DetailTextColor {
            get {
                return BackgroundColor.DetailTextColorForThisBackground ();
            }
        }

        /// <summary>
        /// Each flag combination has its own colour; for example, Focused true and Selected false
        /// gives the focused colour.
        /// </summary>
        public Xamarin.Forms.Color BackgroundColor {
            get {
                if (Focused && !Selected)
                    return colors.FocusedItemBackgroundColor;
                if (!Focused && Selected)
                    return colors.SelectedItemBackgroundColor;
                if (Focused && Selected)
                    return colors.FocusedAndSelectedItemBackgroundColor;
                return colors.ItemBackgroundColor;
            }
        }

        bool focused;
        public bool Focused {
            get {
                return focused;
            }
            set {
                // Assigning the current value changes nothing and raises no events.
                if (value != focused) {
                    focused = value;

                    NotifyPropertyChanged ("Focused");
                    NotifyPropertyChanged ("BackgroundColor");
                    NotifyPropertyChanged ("TitleTextColor");
                    NotifyPropertyChanged ("DetailTextColor");
                }
            }
        }
        bool selected;
        public bool Selected {
            get {
                return selected;
            }
            set {
                if (value != selected) {
                    selected = value;

                    // With no bound view, only the change events are raised.
                    if (BoundView != null)
                        BoundView.OnSelectionChanged (selected);

                    NotifyPropertyChanged ("Selected");
                    NotifyPropertyChanged ("BackgroundColor");
                    NotifyPropertyChanged ("TitleTextColor");
                    NotifyPropertyChanged ("DetailTextColor");
                }
            }
        }
        internal void ToggleSelection ()
        {
            // Goes through the setter so the view callback and change events still happen.
            Selected = !Selected;
        }

        internal ISession Session { get; private set; }
    }
}
