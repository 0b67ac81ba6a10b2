/*
 * Shows a titled list of option strings and yields the chosen one as a string.
 */
using SharedClasses.DependencyResolver;
using System.Threading.Tasks;
using Xamarin.Forms;
namespace Mobile.MobileDependencyServices
{
    internal interface IActionSheetDialog: IDependencyService
    {
        Task<string> DisplayActionSheetAsync(string title, string[] options);
    }
}
