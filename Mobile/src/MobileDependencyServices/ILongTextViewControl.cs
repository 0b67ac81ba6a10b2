/*
 * Text view for many lines, whose lines and colour are write-only while the view is readable.
 */
using SharedClasses.DependencyResolver;
using Xamarin.Forms;
namespace Mobile.MobileDependencyServices
{
    internal interface ILongTextViewControl : IDependencyService
    {
        string[] Lines { set; }
        Color TextColor { set; }
        View View { get; }
    }
}
