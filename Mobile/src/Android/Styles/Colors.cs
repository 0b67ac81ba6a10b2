/*
 * Supplies the app's fixed palette and text opacities to shared Xamarin.Forms code through the
 * IColors dependency service. Each color property passes a packed ARGB constant to Color.FromUint,
 * where the top byte is alpha and 0xff means fully opaque.
 */
using SharedClasses.DependencyResolver;
using Xamarin.Forms;
using Mobile.MobileDependencyServices;
using SharedClasses.Entities;

namespace Mobile.Android.Styles
{
  class Colors:IColors, IDependencyService
  {
    #region Constants/Enums
    const uint Primary = 0xff19242C;
    const uint Secondary = 0xff1F2D37;
    const uint Third = 0xff678192;
    const uint Fourth = 0xff2B3F4D;
    const uint Fifth = 0xff2A3943;
    const uint Accent = 0xff0FA5E6;
    /// <summary>
    /// The mask keeps the RGB bytes and swaps alpha 0xff for 0x96, which is 150 of 255 or about 59%
    /// opaque, so the selection tint lets what lies beneath show through.
    /// </summary>
    const uint Selected = 0xffEBEFF2 & 0x96ffffff;
    const uint Hint = 0xfffd8205;
    #endregion
    

    public Xamarin.Forms.Color ItemBackgroundColor
    {
      get { return Xamarin.Forms.Color.Transparent; }
    }

    public Xamarin.Forms.Color FocusedItemBackgroundColor
    {
      get { return Color.FromUint(Secondary); }
    }

    public Xamarin.Forms.Color SelectedItemBackgroundColor
    {
      get { return Color.FromUint(Selected); }
    }

    /// <summary>
    /// A focused and selected item gets the same translucent color as a selected one, so selection
    /// outweighs focus.
    /// </summary>
    public Xamarin.Forms.Color FocusedAndSelectedItemBackgroundColor
    {
      get { return SelectedItemBackgroundColor; }
    }

    public Xamarin.Forms.Color PrimaryColor
    {
      get { return Color.FromUint(Primary); }
    }

    public Xamarin.Forms.Color SecondaryColor
    {
      get { return Color.FromUint(Secondary); }
    }

    public Xamarin.Forms.Color FourthColor
    {
      get { return Color.FromUint(Fourth);}
    }

    public Xamarin.Forms.Color FifthColor
    {
      get { return Color.FromUint(Fifth); }
    }

    public Xamarin.Forms.Color AccentColor
    {
      get { return Color.FromUint(Accent); }
    }

    public Xamarin.Forms.Color HintColor
    {
      get { return Color.FromUint(Hint); }
    }


    /// <summary>
    /// The text opacities are fractions from 0 to 1 and fall in order: body text .87, detail text
    /// .54 and hints .26.
    /// </summary>
    public double TextOpacity
    {
      get { return .87; }
    }

    public double TextOpacityDetail
    {
      get { return .54; }
    }

    public double TextOpacityHint
    {
      get { return .26; }
    }
  }
}
