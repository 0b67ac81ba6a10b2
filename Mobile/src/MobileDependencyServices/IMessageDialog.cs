/*
 * Shows a titled message, and Display returns nothing that can be awaited.
 */
using SharedClasses.DependencyResolver;
namespace Mobile.MobileDependencyServices
{
    public interface IMessageDialog: IDependencyService
    {
        void Display(string title, string message);
    }
}
