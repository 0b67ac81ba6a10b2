/*
 * Collects the e-mail addresses of share recipients: a heading, one row per added address with a
 * delete button, and an entry with an add button below them. A valid address in the entry is moved
 * into the list on add or on completing the entry; an invalid one stays in the entry. The bindable
 * HasValidEntry is true when the entry holds a valid address, or when it is empty and the list
 * holds at least one, so a button bound to it is enabled only when there is something to use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mobile.MobileDependencyServices;
using Mobile.Controls.Entries;
using Mobile.Views;
using MobileInterfaces;
using SharedClasses;
using SharedClasses.Properties;
using Xamarin.Forms;
using Mobile.Styles;

namespace Mobile.Controls
{
    internal class EmailsInputListView : StackLayout
    {
        public static readonly BindableProperty HasValidEntryProperty = BindableProperty.Create("HasValidEntry", typeof(bool), typeof(EmailsInputListView), false);

        private readonly List<string> emails = new List<string>();
        private readonly BaseLabel headerLabel;
        private readonly StackLayout emailItems;
        private readonly BaseEntry emailEntry;

        public EmailsInputListView()
        {
            var metrics = DependencyResolver.Resolver.Resolve<IMetrics>();

            Spacing = metrics.DefaultSpacing;
            HorizontalOptions = LayoutOptions.FillAndExpand;

            headerLabel = new BaseLabel
            {
                FontSize = FontSizes.Large,
                XAlign = TextAlignment.Start
            };

            emailItems = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            emailEntry = new BaseEntry
            {
                Keyboard = Keyboard.Email,
                Placeholder = TranslationGetter.Get("Email address"),
                HeightRequest = metrics.ButtonHeight,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            emailEntry.TextChanged += OnEmailEntryTextChanged;
            emailEntry.Completed += OnEmailEntryCompleted;

            var addButton = ((IIconOnlyButton)DependencyResolver.Resolver.Resolve<IIconOnlyButtonControl>()).SetProperties("iconbutton_personadd.png", TranslationGetter.Get("Add"), new Command(AddEmailEntryText));
            addButton.View.WidthRequest = metrics.ButtonHeight;
            addButton.View.HeightRequest = metrics.ButtonHeight;
            addButton.View.VerticalOptions = LayoutOptions.Center;

            Children.Add(headerLabel);
            Children.Add(emailItems);
            Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = metrics.DefaultSpacing,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { emailEntry, addButton.View }
            });
        }

        public bool HasValidEntry
        {
            get { return (bool)GetValue(HasValidEntryProperty); }
            private set { SetValue(HasValidEntryProperty, value); }
        }

        internal void Init(string header)
        {
            headerLabel.Text = header;
        }

        /// <summary>
        /// Moves a valid address from the entry into the list and clears the entry; an address that
        /// is already listed is only cleared from the entry.
        /// </summary>
        internal void AddEmailEntryText()
        {
            string email = (emailEntry.Text ?? string.Empty).Trim();
            if (!Tools.IsValidEmail(email))
            {
                UpdateHasValidEntry();
                return;
            }

            if (!emails.Contains(email, StringComparer.OrdinalIgnoreCase))
            {
                emails.Add(email);

                var item = new EmailListItem { BindingContext = new EmailListEntry { Email = email } };
                item.Init(this);
                emailItems.Children.Add(item);
            }

            emailEntry.Text = string.Empty;
            UpdateHasValidEntry();
        }

        internal string[] GetEmails()
        {
            return emails.ToArray();
        }

        internal void FocusEmailEntry()
        {
            emailEntry.Focus();
        }

        internal void RemoveEmailFromList(string email)
        {
            emails.Remove(email);

            var item = emailItems.Children.OfType<EmailListItem>().FirstOrDefault(i => i.Text == email);
            if (item != null)
            {
                emailItems.Children.Remove(item);
            }

            UpdateHasValidEntry();
        }

        private void OnEmailEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateHasValidEntry();
        }

        private void OnEmailEntryCompleted(object sender, EventArgs e)
        {
            AddEmailEntryText();
        }

        private void UpdateHasValidEntry()
        {
            string text = (emailEntry.Text ?? string.Empty).Trim();
            HasValidEntry = text.Length == 0 ? emails.Count > 0 : Tools.IsValidEmail(text);
        }

        /// <summary>
        /// Binding context of one list row, whose label binds to Email.
        /// </summary>
        private class EmailListEntry
        {
            public string Email { get; set; }
        }
    }
}
