using System;
using Xamarin.Forms;

using Mobile.Controls;
using Mobile.MobileDependencyServices;
using SharedClasses.DependencyResolver;

namespace Mobile.Extensions
{
	internal static class ColorExtensions
	{
		static readonly IColors colors = Resolver.Resolve<IColors>();

		public static String ToRGBHex(this Color c)
		{
			var x = new RGBA { A = (int)(c.A * 255), R = (int)(c.R * 255), G = (int)(c.G * 255), B = (int)(c.B * 255) };

			String hex = String.Format("#{0}{1}{2}",
							(x.R.ToString("X").Length == 1 ? String.Format("0{0}", x.R.ToString("X")) : x.R.ToString("X")),
							(x.G.ToString("X").Length == 1 ? String.Format("0{0}", x.G.ToString("X")) : x.G.ToString("X")),
							(x.B.ToString("X").Length == 1 ? String.Format("0{0}", x.B.ToString("X")) : x.B.ToString("X")));

			return hex;
		}

		/// <summary>
		/// Given a backgroundColor based on a standard xamarin.forms.color color enum,
		/// return a default hint text color including luminance, and transparency, that is appropriate for text to be
		/// drawn on top of that background
		/// </summary>
		/// <param name="backgroundColor"></param>
		/// <returns></returns>
		internal static Color HintTextColorForThisBackground(this Color backgroundColor)
		{
			if (backgroundColor.Luminosity > 0.5)
				return Color.Black.MultiplyAlpha(colors.TextOpacityHint);

			return Color.White.MultiplyAlpha(colors.TextOpacityHint);
		}

		/// <summary>
		/// Given a backgroundColor based on a standard xamarin.forms.color color enum,
		/// return a default title text color including luminance, and transparency, that is appropriate for text to be
		/// drawn on top of that background
		/// </summary>
		/// <param name="backgroundColor"></param>
		/// <returns></returns>
		internal static Color TitleTextColorForThisBackground(this Color backgroundColor)
		{
			if (backgroundColor.Luminosity > 0.5)
				return Color.Black.MultiplyAlpha(colors.TextOpacity);

			return Color.White.MultiplyAlpha(colors.TextOpacity);
		}

		/// <summary>
		/// Given a backgroundColor based on a standard xamarin.forms.color color enum,
		/// return a default details text color including luminance, and transparency, that is appropriate for text to be
		/// drawn on top of that background
		/// </summary>
		/// <param name="backgroundColor"></param>
		/// <returns></returns>
		internal static Color DetailTextColorForThisBackground(this Color backgroundColor)
		{
			if (backgroundColor.Luminosity > 0.5)
				return Color.Black.MultiplyAlpha(colors.TextOpacityDetail);

			return Color.White.MultiplyAlpha(colors.TextOpacityDetail);
		}
	}
}
