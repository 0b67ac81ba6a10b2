/*
 * One cell of the picture grid: an image view showing the icon of the node it is given. A
 * recycled cell drops its old bitmap, and an icon that arrives after the cell got another node is
 * not shown.
 */
using Android.Content;
using Android.Widget;
using Mobile.Android.Extensions;
using Mobile.Interfaces;
using Mobile.ViewModels;

namespace Mobile.Android.Renderer.PictureGrid
{
    class ViewItem : ImageView
    {
        FolderFileNodeViewModel viewModel;

        public ViewItem(Context context, ISession session) : base(context)
        {
            SetAdjustViewBounds(true);
            SetScaleType(ScaleType.CenterInside);
        }

        internal void SetViewModel(FolderFileNodeViewModel vm)
        {
            if (vm == viewModel)
                return;

            viewModel = vm;
            this.DisposeBitmapDrawable();

            vm.GetIconAsync(async source =>
            {
                var bitmap = await ImageSourceHandler.GetBitmapAsync(source, Context);
                if (viewModel == vm)
                {
                    this.DisposeBitmapDrawable();
                    SetImageBitmap(bitmap);
                }
            });
        }
    }
}
