/*
 * Asks a yes/no question with custom button labels and yields the answer.
 */
using SharedClasses.DependencyResolver;
using System.Threading.Tasks;
namespace Mobile.MobileDependencyServices
{
    internal interface IYesNoDialog: IDependencyService
    {
        Task<bool> YesNoDialogAsync(string title, string msg, string yesBn, string noBn);
    }
}
