/*
 * Scrollable grid of square picture thumbnails, one cell per item of its collection, in as many
 * columns of the preferred picture width as fit the view (the screen width until the view has been
 * laid out). Each cell shows its item's selection colour and passes taps to the collection, and a
 * long press (through its Android renderer) selects its item, as on a list row. The
 * thumbnails load in the background and fade in; replacing the items or rebuilding the grid
 * cancels loads that are still pending.
 */
using System;
using System.IO;
using System.Threading;
using BaseServer.Core.Helper;
using Mobile.Extensions;
using Mobile.Helper;
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using Mobile.ViewModels;
using SharedClasses;
using Xamarin.Forms;

namespace Mobile.Views
{
    internal class PictureGridView : ContentView, IPictureGridView
    {
        private static readonly IMetrics metrics = DependencyResolver.Resolver.Resolve<IMetrics>();

        private readonly ISession session;
        private readonly Grid grid;
        private SelectableCollection items;
        private CancellationTokenSource loadCancellation;
        private int columns;
        private double cellSize;

        internal PictureGridView(SelectableCollection items, ISession session)
        {
            this.session = session;

            grid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };

            Content = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = grid
            };

            Items = items;
        }

        public SelectableCollection Items
        {
            get
            {
                return items;
            }
            set
            {
                items = value;
                BuildGrid(Width);
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            int newColumns = ColumnCount(width);
            double newCellSize = AvailableWidth(width) / newColumns;
            if (newColumns != columns || Math.Abs(newCellSize - cellSize) >= 1)
            {
                BuildGrid(width);
            }
        }

        private static double AvailableWidth(double width)
        {
            if (width > 0)
                return width;

            return DependencyResolver.Resolver.Resolve<IMobileDeviceProperties>().ScreenWidthInDensityIndependentPixels;
        }

        private static int ColumnCount(double width)
        {
            return Math.Max(1, (int)(AvailableWidth(width) / metrics.PictureGridColumnWidth));
        }

        private void BuildGrid(double width)
        {
            if (loadCancellation != null)
            {
                loadCancellation.Cancel();
            }
            loadCancellation = new CancellationTokenSource();

            columns = ColumnCount(width);
            cellSize = AvailableWidth(width) / columns;

            grid.Children.Clear();
            grid.RowDefinitions.Clear();
            grid.ColumnDefinitions.Clear();

            for (int column = 0; column < columns; column++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }

            if (items == null)
                return;

            int index = 0;
            foreach (var model in items.GetItemCopy<BaseViewModel>())
            {
                var item = model as FolderFileNodeViewModel;
                if (item == null)
                    continue;

                int row = index / columns;
                if (row >= grid.RowDefinitions.Count)
                {
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(cellSize) });
                }

                grid.Children.Add(CreateCell(item, loadCancellation.Token), index % columns, row);
                index++;
            }
        }

        private View CreateCell(FolderFileNodeViewModel item, CancellationToken cancellationToken)
        {
            var image = new Image
            {
                Aspect = Aspect.AspectFill,
                Opacity = 0,
                InputTransparent = true
            };

            var cell = new PictureGridCell
            {
                Padding = metrics.PictureGridPictureInternalPadding,
                Content = image,
                BindingContext = item
            };
            cell.SetBinding(BackgroundColorProperty, "BackgroundColor");
            cell.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(async () => await items.OnItemTappedAsync(item))
            });

            session.FolderFileNodeIconLoader.GetSquareIcon(item.Id,
                VisualElementExtensions.RealPixels(cellSize),
                item.UpdatedAt,
                cancellationToken,
                (data, token) =>
                {
                    if (!token.IsCancellationRequested)
                        GuiThread.SetImageSource(image, ImageSource.FromStream(() => new MemoryStream(data)), true);
                });

            return cell;
        }
    }

    /// <summary>
    /// A cell of the picture grid, bound to its item; its renderer takes the long press.
    /// </summary>
    internal class PictureGridCell : ContentView
    {
    }
}
