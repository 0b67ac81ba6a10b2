// Stand-in for the Android host: text widgets. They keep their text, hint and input type.
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        public string Text { get; set; }

        public string Hint { get; set; }

        public InputTypes InputType { get; set; }

        public GravityFlags Gravity { get; set; }

        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom)
        {
        }

        public void SetHintTextColor(Color color)
        {
        }

        public void SetIncludeFontPadding(bool includepad)
        {
        }

        public void SetMaxHeight(int maxHeight)
        {
        }

        public void SetTextColor(Color color)
        {
        }

        public void SetTextSize(ComplexUnitType unit, float size)
        {
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }
}
