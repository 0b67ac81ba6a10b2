/*
 * Theme colours resolved for each platform, plus three text opacities.
 */
using SharedClasses.DependencyResolver;
using Xamarin.Forms;
namespace Mobile.MobileDependencyServices
{
    internal interface IColors: IDependencyService
    {
        Color PrimaryColor { get; }
        Color SecondaryColor { get; }
        Color FourthColor { get; }
        Color FifthColor { get; }
        Color AccentColor { get; }
        Color ItemBackgroundColor { get; }
        Color FocusedItemBackgroundColor { get; }
        Color SelectedItemBackgroundColor { get; }
        Color FocusedAndSelectedItemBackgroundColor { get; }
        Color HintColor { get; }
        /// <summary>
        /// Opacities for normal, detail and hint text are separate doubles, so each text level can
        /// be faded on its own, apart from its colour.
        /// </summary>
        double TextOpacity { get; }
        double TextOpacityDetail { get; }
        double TextOpacityHint { get; }

    }
}
