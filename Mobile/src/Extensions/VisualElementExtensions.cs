/*
 * Extension helpers for Xamarin.Forms elements: one finds the nearest element of a given type by
 * walking up the parent chain, and one turns device-independent sizes into whole pixel counts.
 */
using System;
using Xamarin.Forms;
using Mobile.MobileDependencyServices;
using SharedClasses;
using Mobile.Helper;
using BaseServer.Core.Helper;


namespace Mobile.Extensions
{
	public static class VisualElementExtensions
	{
		/// <summary>
		/// Checks the element itself first, then each ParentView in turn, and returns null if it
		/// reaches the root without a match.
		/// </summary>
		internal static T ParentView<T> (this VisualElement v) where T : VisualElement
		{
			if (v is T) {
				return v as T;
			}
			VisualElement parent = v;
			while (parent != null) {
				parent = parent.ParentView;
				if (parent is T) {
					return parent as T;
				}
			}
			return null;
		}

		internal static int RealPixels (double deviceIndependentMetrics)
		{
			// Densities below 1.7 are treated as 1.7, so 40 units give 68 pixels, and 120 at
			// density 3; the cast truncates.
			return (int)(deviceIndependentMetrics * Math.Max (1.7, DependencyResolver.Resolver.Resolve<IMobileDeviceProperties> ().ScreenDensityFactor));
		}
	}
}
