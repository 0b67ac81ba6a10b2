/*
 * Renders LongTextViewControl as a native Android ListView. OnElementChanged builds the list and,
 * when an element is attached, gives it a LineAdapter over Element.Lines and the element's
 * background colour. LineAdapter produces one padded TextView per line in the element's text
 * colour.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Mobile.Android.Controls;
using Mobile.MobileDependencyServices;
using SharedClasses.DependencyResolver;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using View = Android.Views.View;
using ListView = Android.Widget.ListView;

namespace Mobile.Android.Renderer.LongTextView
{
    class LongTextViewRenderer : Xamarin.Forms.Platform.Android.ViewRenderer<LongTextViewControl, ListView>
    {
        public LongTextViewRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<LongTextViewControl> e)
        {
            base.OnElementChanged(e);

            // A new ListView is built on every element change; when the element is null, the list
            // gets no adapter and no background colour.
            var listView = new ListView(Context);

            // The list fills from the bottom of the view upward, so with few lines the text sits
            // at the bottom.
            listView.StackFromBottom = true;
            listView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent,
                ViewGroup.LayoutParams.WrapContent);

            if (Element != null)
            {
                // The adapter keeps the array passed here; assigning a new array to Lines later
                // does not reach it. Lines must not be null, as Count reads its Length.
                listView.Adapter = new LineAdapter(Element.Lines, Context, Element);
                listView.SetBackgroundColor(Element.BackgroundColor.ToAndroid());

                // Rows cannot take focus, so the list receives focus and touch rather than
                // individual TextViews.
                listView.DescendantFocusability = DescendantFocusability.BlockDescendants;
            }

            SetNativeControl(listView);
        }
    }

    internal class LineAdapter : BaseAdapter<string>
    {
        private readonly string[] lines;
        private LongTextViewControl element;
        private Context context;

        /// <summary>
        /// Static, resolved once for all adapters; DefaultPadding is truncated to int for each
        /// side.
        /// </summary>
        private static IMetrics metrics = Resolver.Resolve<IMetrics>();
        public LineAdapter(string[] lines, Context context, LongTextViewControl element)
        {
            this.context = context;
            this.lines = lines;
            this.element = element;
        }

        /// <summary>
        /// A row's id is its position, so ids are 0 to Count minus 1.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // The cast holds because this adapter only ever creates TextViews. Padding and text
            // colour are set only on newly created views; a reused view keeps the colour it was
            // given when it was made.
            var textView = (TextView)convertView; // re-use a view, if one is available, otherwise create a new one
            if (textView == null)
            {
                textView = new TextView(context);
                textView.LayoutParameters = new AbsListView.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                textView.SetPadding((int)metrics.DefaultPadding, (int)metrics.DefaultPadding, (int)metrics.DefaultPadding, (int)metrics.DefaultPadding);
                textView.SetTextColor(element.TextColor.ToAndroid());
            }
            
            // position stays below Count, which is lines.Length, so the index is in range.
            textView.Text = lines[position];
            return textView;
        }

        public override int Count
        {
            get { return lines.Length; }
        }

        public override string this[int index]
        {
            get { return lines[index]; }
        }
    }
}
