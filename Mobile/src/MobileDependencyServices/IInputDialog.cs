/*
 * Each ShowDialog overload returns the dialog itself, so the caller shows the dialog first and
 * then awaits WaitForInputAsync on that result to get the entered text.
 */
using SharedClasses.DependencyResolver;
using System.Threading.Tasks;
namespace Mobile.MobileDependencyServices
{
    public interface IInputDialog: IDependencyService
    {
        IInputDialog ShowDialog(string title, bool secure);
        IInputDialog ShowDialog(string title, string okText, string cancelText, bool secure);
        IInputDialog ShowDialog(string title, string okText, string cancelText, string placeholder, bool secure);
        Task<string> WaitForInputAsync();
    }
}
