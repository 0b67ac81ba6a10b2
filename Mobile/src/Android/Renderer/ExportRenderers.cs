/*
 * Tells Xamarin.Forms which renderer draws each of the app's custom views and cells on Android.
 */
using Xamarin.Forms;
using Mobile.Android.Renderer;
using Mobile.Android.Renderer.LongTextView;
using Mobile.Android.Renderer.PdfViewPager;

[assembly: ExportRenderer(typeof(Mobile.Android.Controls.ToolbarControl), typeof(ToolbarControlRenderer))]
[assembly: ExportRenderer(typeof(Mobile.Android.Controls.IconOnlyButtonControl), typeof(IconOnlyButtonRenderer))]
[assembly: ExportRenderer(typeof(Mobile.Android.Controls.ImageViewPagerControl), typeof(Mobile.Android.Renderer.ImageViewPager.Renderer))]
[assembly: ExportRenderer(typeof(Mobile.Android.Controls.LongTextViewControl), typeof(LongTextViewRenderer))]
[assembly: ExportRenderer(typeof(Mobile.Controls.PdfControl), typeof(PdfControlRenderer))]
[assembly: ExportRenderer(typeof(Mobile.Views.PictureGridCell), typeof(PictureGridCellRenderer))]
[assembly: ExportRenderer(typeof(Mobile.Views.VideoViewControl), typeof(Mobile.Android.Renderer.Video.VideoViewRenderer))]
[assembly: ExportRenderer(typeof(Mobile.Controls.Entries.BaseEntry), typeof(BaseEntryRenderer))]
[assembly: ExportRenderer(typeof(Mobile.Controls.BasePicker), typeof(BasePickerRenderer))]
[assembly: ExportCell(typeof(Mobile.Controls.MultiSelectCell), typeof(MultiSelectCellRenderer))]
