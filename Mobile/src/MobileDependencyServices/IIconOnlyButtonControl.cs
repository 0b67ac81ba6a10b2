/*
 * Button that shows only an icon, obtained as a dependency service. Callers cast the resolved
 * service to IIconOnlyButton to set its icon, text and command and to reach its view.
 */
using SharedClasses.DependencyResolver;
namespace Mobile.MobileDependencyServices
{
    internal interface IIconOnlyButtonControl : IDependencyService
    {
    }
}
