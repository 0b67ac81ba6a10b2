// Stand-in for the Android host: Xamarin.Forms' Android renderers. A renderer is a view group that
// holds its Forms element and, once created, the native control that shows it. Nothing creates
// renderers by itself; a device program attaches an element with SetElement.
using System;
using System.ComponentModel;

namespace Xamarin.Forms.Platform.Android
{
    using AColor = global::Android.Graphics.Color;
    using AView = global::Android.Views.View;
    using Context = global::Android.Content.Context;
    using EditText = global::Android.Widget.EditText;
    using ViewGroup = global::Android.Views.ViewGroup;

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public abstract class VisualElementRenderer<TElement> : ViewGroup where TElement : VisualElement
    {
        protected VisualElementRenderer() : this(Forms.Context)
        {
        }

        protected VisualElementRenderer(Context context) : base(context)
        {
        }

        public TElement Element { get; private set; }

        /// <summary>
        /// Shows the element: later property changes of it reach OnElementPropertyChanged.
        /// </summary>
        public void SetElement(TElement element)
        {
            TElement oldElement = Element;
            if (oldElement != null)
            {
                oldElement.PropertyChanged -= OnElementPropertyChanged;
            }
            Element = element;
            if (element != null)
            {
                element.PropertyChanged += OnElementPropertyChanged;
            }
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
        where TView : View
        where TNativeView : AView
    {

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null)
            {
                RemoveView(Control);
            }
            Control = control;
            if (control != null)
            {
                AddView(control);
            }
        }
    }

    public class FormsEditText : EditText
    {
        public FormsEditText(Context context) : base(context)
        {
        }
    }

    public class EntryRenderer : ViewRenderer<Entry, FormsEditText>
    {
        /// <summary>
        /// Creates the edit field on first use and shows the entry's text and placeholder in it.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                if (Control == null)
                {
                    SetNativeControl(new FormsEditText(Context));
                }
                Control.Text = e.NewElement.Text;
                Control.Hint = e.NewElement.Placeholder;
            }
        }
    }

    public class PickerRenderer : ViewRenderer<Picker, EditText>
    {
        /// <summary>
        /// Creates the field on first use and shows the picker's title and selected item in it.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                if (Control == null)
                {
                    SetNativeControl(new EditText(Context));
                }
                Control.Hint = e.NewElement.Title;
                Control.Text = e.NewElement.SelectedItem == null ? null : e.NewElement.SelectedItem.ToString();
            }
        }
    }

    public class CellRenderer
    {
        /// <summary>
        /// The native view for a cell of a list: the recycled view when there is one.
        /// </summary>
        public AView GetCell(Cell item, AView convertView, ViewGroup parent, Context context)
        {
            return GetCellCore(item, convertView, parent, context);
        }

        protected virtual AView GetCellCore(Cell item, AView convertView, ViewGroup parent, Context context)
        {
            return convertView ?? new AView(context);
        }
    }

    public class ViewCellRenderer : CellRenderer
    {
    }

    public static class ColorExtensions
    {
        /// <summary>
        /// The colour in Android's 8-bit channels; the default colour's negative channels count as 0.
        /// </summary>
        public static AColor ToAndroid(this Color self)
        {
            return new AColor(Channel(self.R), Channel(self.G), Channel(self.B), Channel(self.A));
        }

        private static byte Channel(double value)
        {
            return (byte)Math.Round(255 * Math.Max(0, Math.Min(1, value)));
        }
    }
}
