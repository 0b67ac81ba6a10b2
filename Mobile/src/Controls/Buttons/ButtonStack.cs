/*
 * Vertical stack of icon buttons inside a padded, spaced StackLayout whose sizes come from the
 * resolved IMetrics. AddEntriesAsync appends one button per entry, in argument order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Mobile.Controls.Buttons;
using Mobile.Extensions;
using Mobile.MobileDependencyServices;
using SharedClasses;
using Xamarin.Forms;

namespace Mobile.Controls.Buttons
{
    internal class ButtonStack : ContentView
    {
        /// <summary>
        /// Static, so it is resolved once and shared by every instance; the stackLayout initializer
        /// below reads it.
        /// </summary>
        static IMetrics metrics = DependencyResolver.Resolver.Resolve<IMetrics>();

        readonly StackLayout stackLayout = new StackLayout()
        {
            Padding = metrics.ViewStackPadding,
            Spacing = metrics.DefaultSpacing
        };

        internal ButtonStack()
        {
            Content = stackLayout;
        }

        internal async Task AddEntriesAsync(params ButtonStackEntry[] entries)
        {
            foreach (ButtonStackEntry entry in entries)
            {
                IconButton button = new IconButton() { Text = entry.Text, Command = entry.Command };
                // Each image is awaited before its button is added, so buttons appear one at a
                // time and keep entry order.
                button.Image = await Mobile.Helper.ImageSourceCache.GetImageAsync(entry.IconFile);
                stackLayout.Children.Add(button);
            }
        }
    }
}
