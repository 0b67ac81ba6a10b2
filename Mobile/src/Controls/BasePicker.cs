/*
 * Picker whose height request is set once, at construction, to the ButtonHeight from the resolved
 * IMetrics.
 */
using Mobile.MobileDependencyServices;
using SharedClasses;
using Xamarin.Forms;

namespace Mobile.Controls
{
    internal class BasePicker : Picker
    {
        public BasePicker()
        {
            IMetrics metrics = DependencyResolver.Resolver.Resolve<IMetrics>();
            HeightRequest = metrics.ButtonHeight;
        }
    }
}
