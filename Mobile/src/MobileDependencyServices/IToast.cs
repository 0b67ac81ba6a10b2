/*
 * Shows centred toast text, in a short and a long variant.
 */
using SharedClasses.DependencyResolver;
namespace Mobile.MobileDependencyServices
{
    public interface IToast: IDependencyService
    {
        void ShowCenteredToast(string text);
        void ShowCenteredToastLong(string text);
    }
}
