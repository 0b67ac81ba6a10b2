/*
 * One row of a settings menu: icon, title, detail text and the command a tap runs. Icon, title and
 * detail are often set after the row is shown, so each of them raises a change event. A row can
 * instead be a spacer or a divider. The row itself is transparent, so its text colours are derived
 * from the page colour that shows through it.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Mobile.Extensions;
using Mobile.MobileDependencyServices;
using SharedClasses.DependencyResolver;

namespace Mobile.ViewModels
{
    class MenuEntryViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        static readonly IColors colors = Resolver.Resolve<IColors> ();

        ImageSource icon;
        string title;
        string detail;
        ICommand command;

        public MenuEntryViewModel ()
        {
        }

        void NotifyPropertyChanged ([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler (this, new PropertyChangedEventArgs (propertyName));
        }

        public ImageSource Icon {
            get {
                return icon;
            }
            set {
                if (value != icon) {
                    icon = value;
                    NotifyPropertyChanged ();
                }
            }
        }

        public string Title {
            get {
                return title;
            }
            set {
                if (value != title) {
                    title = value;
                    NotifyPropertyChanged ();
                }
            }
        }

        public string Detail {
            get {
                return detail;
            }
            set {
                if (value != detail) {
                    detail = value;
                    NotifyPropertyChanged ();
                }
            }
        }

        public ICommand Command {
            get {
                return command;
            }
            set {
                if (value != command) {
                    command = value;
                    NotifyPropertyChanged ();
                }
            }
        }

        public object CommandParameter { get; set; }

        public bool Spacer { get; set; }

        public bool Divider { get; set; }

        public Color BackgroundColor {
            get {
                return colors.ItemBackgroundColor;
            }
        }

        public Color TitleTextColor {
            get {
                return colors.PrimaryColor.TitleTextColorForThisBackground ();
            }
        }

        public Color DetailTextColor {
            get {
                return colors.PrimaryColor.DetailTextColorForThisBackground ();
            }
        }

        public Color HintTextColor {
            get {
                return colors.PrimaryColor.HintTextColorForThisBackground ();
            }
        }
    }
}
