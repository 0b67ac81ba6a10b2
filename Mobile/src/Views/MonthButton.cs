/*
 * A link-styled button showing a translated month name, the year and an image count over two
 * lines. Tapping it marks the button as the active one on the enclosing PicturePane and then asks
 * that pane to load pictures for the button's year and month. Year and Month are set only in the
 * constructor, so the request always matches the label.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Mobile.Controls;
using Mobile.Controls.Buttons;
using Mobile.Extensions;
using Mobile.Helper;
using Mobile.ViewModels;
using Mobile.Views.Panes.DetailPanes.FileDetailPanes;
using Mobile.Views.Panes.MasterPanes;
using MobileInterfaces;
using SharedClasses;
using Xamarin.Forms;

namespace Mobile.Views
{
    class MonthButton : BaseButtonLinkStyle
    {
        internal MonthButton(int year, int month, int count, Color backgroundColor)
        {
            TextColor = backgroundColor.TitleTextColorForThisBackground();
            Year = year;
            Month = month;
            // Example: month 3, year Y and count 5 give the translated "March", a space and Y,
            // then a second line reading 5 and the translated "Images".
            Text = MonthToString(month) + " " + year;
            // The singular form is used only for exactly one; zero and all other counts use the
            // plural.
            if (count == 1)
                Text += "\n1 " + Properties.TranslationGetter.Get("Image");
            else
                Text += "\n" + count + " " + Properties.TranslationGetter.Get("Images");
            VerticalOptions = LayoutOptions.Center;
            Command=new Command(OnTap);
        }

        static string MonthToString(int month)
        {
            switch (month)
            {
                case 1:
                    return Properties.TranslationGetter.Get("January");
                case 2:
                    return Properties.TranslationGetter.Get("February");
                case 3:
                    return Properties.TranslationGetter.Get("March");
                case 4:
                    return Properties.TranslationGetter.Get("April");
                case 5:
                    return Properties.TranslationGetter.Get("May");
                case 6:
                    return Properties.TranslationGetter.Get("June");
                case 7:
                    return Properties.TranslationGetter.Get("July");
                case 8:
                    return Properties.TranslationGetter.Get("August");
                case 9:
                    return Properties.TranslationGetter.Get("September");
                case 10:
                    return Properties.TranslationGetter.Get("October");
                case 11:
                    return Properties.TranslationGetter.Get("November");
                case 12:
                    return Properties.TranslationGetter.Get("December");
            }
            // Values outside 1 to 12 fall back to the bare number; for example, 13 becomes "13".
            return month.ToString();
        }

        internal int Year { get; private set; }
        internal int Month { get; private set; }

        async void OnTap()
        {
            var panel = this.ParentView<PicturePane>();
            // The active button is set before the load is awaited, so the pane already has the
            // selection while the pictures load.
            if (panel != null)
                panel.ActiveButton = this;
            await LoadMonthAsync();
        }

        async Task LoadMonthAsync()
        {
            // The pane is looked up again here rather than passed in from OnTap.
            var panel = this.ParentView<PicturePane>();
            // ReSharper disable once PossibleNullReferenceException
            await panel.LoadPicturesAsync(Year, Month);
        }
    }

}
