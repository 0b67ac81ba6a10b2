/*
 * A TableView subclass whose only addition is to paint its background with the primary color from
 * the resolved IColors service when it is constructed.
 */
using Xamarin.Forms;

using SharedClasses.DependencyResolver;

using Mobile.MobileDependencyServices;
using Mobile.Views.Cells.MenuCells;
using SharedClasses.Platform;
using SharedClasses.Utilities;
using Mobile.Extensions;
using Mobile.ViewModels;
using Mobile.ViewModels.EventArgsObjects;


namespace Mobile.Controls
{
    class BaseTableView:TableView
    {
        static readonly IColors colors = SharedClasses.DependencyResolver.Resolver.Resolve<IColors>();
        public BaseTableView () 
        {
            BackgroundColor = colors.PrimaryColor;
        }
    }
}
