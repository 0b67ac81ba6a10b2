/*
 * Android Xamarin.Forms toolbar view that builds its buttons from a flags value. Init resolves one
 * IToolbarButtonControl per set flag, gives it an image, a priority, a translated label and a
 * selection rule, keeps it in a named property and collects it into _buttons. GetButtons returns
 * that array and UpdateButtons walks it, so Init must run before either; until then _buttons is
 * null. SetVisibility shows or hides the whole toolbar with a fade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Mobile.Controls;
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using MobileInterfaces.Controls.ToolbarControl;
using MobileInterfaces.Controls;
using SharedClasses.DependencyResolver;
using SharedClasses.Properties;
using Xamarin.Forms;
using ToolbarButtonType = Mobile.Controls.ToolbarControl.ToolbarButtonType;
using ToolbarButtonActionType = Mobile.Controls.ToolbarControl.ToolbarButtonActionType;

namespace Mobile.Android.Controls
{
    class ToolbarControl : View, IToolbarControl
    {
        /// <summary>
        /// Notifies bindings only on a real change, so repeated sets with the same value raise
        /// nothing.
        /// </summary>
        public bool ActionMode
        {
            get
            {
                return _actionMode;
            }
            set
            {
                if (value != _actionMode)
                {
                    _actionMode = value;
                    OnPropertyChanged("ActionMode");
                }
            }
        }

        public View View
        {
            get { return this; }
        }

        /// <summary>
        /// Returns at once when the toolbar is already in the requested state, so no fade runs
        /// twice. IsVisible is set before the fade starts; startOpacity is the target given to
        /// FadeTo, 1 when showing and 0 when hiding, over 250 ms.
        /// </summary>
        public async Task SetVisibility(bool visible)
        {
            if (IsVisible == visible)
                return;

            IsVisible = visible;
            var startOpacity = 1d;
            if(!visible)
                startOpacity = 0d;

            await this.FadeTo(startOpacity, 250, Easing.SinInOut);
        }

        /// <summary>
        /// Returns the internal array itself, not a copy; it is null until Init has run.
        /// </summary>
        public IToolbarButton[] GetButtons()
        {
            return _buttons;
        }

        /// <summary>
        /// Each call builds a fresh list and replaces _buttons. Buttons appear in _buttons in the
        /// order of these checks, not by priority: for CreateFolderButton | DeleteButton on
        /// Android, create-folder comes first, then delete.
        /// </summary>
        public void Init(ISession session, ToolbarButtonType toolbarButtons)
        {
            var buttons = new List<IToolbarButton>();

            if (toolbarButtons.HasFlag(ToolbarButtonType.CreateFolderButton))
            {
                // Each button is given a priority as a cast integer. Rename, Delete, Cut, Copy and
                // Settings use ActiveWhenSelectionActive. Create folder, Paste, Share and New
                // favorite use InactiveWhenSelectionActive. Fullscreen and Open are AlwaysActive.
                CreateFolderButton =
                    Resolver.Resolve<IToolbarButtonControl>()
                        .SetProperties(session, "toolbar_folder_add.png", (ToolbarPriority) 4,
                            TranslationGetter.Get("Create folder"), ToolbarButtonActionType.InactiveWhenSelectionActive);
                // On iOS the create-folder button goes only to the overflow list, so GetButtons
                // and UpdateButtons never see it there; elsewhere it joins the regular buttons.
                if (Device.OS == TargetPlatform.iOS)
                {
                    OverflowMenuButtons.Add(CreateFolderButton);
                }
                else
                    buttons.Add(CreateFolderButton);
            }
            if (toolbarButtons.HasFlag(ToolbarButtonType.RenameButton))
            {
                RenameButton =
                    Resolver.Resolve<IToolbarButtonControl>()
                        .SetProperties(session, "toolbar_rename.png", (ToolbarPriority) 40,
                            TranslationGetter.Get("Rename"), ToolbarButtonActionType.ActiveWhenSelectionActive);
                buttons.Add(RenameButton);
            }
            if (toolbarButtons.HasFlag(ToolbarButtonType.DeleteButton))
            {
                DeleteButton =
                    Resolver.Resolve<IToolbarButtonControl>()
                        .SetProperties(session, "toolbar_delete.png", (ToolbarPriority) 60,
                            TranslationGetter.Get("Delete"), ToolbarButtonActionType.ActiveWhenSelectionActive);
                buttons.Add(DeleteButton);
            }
            if (toolbarButtons.HasFlag(ToolbarButtonType.CutButton))
            {
                CutButton =
                    Resolver.Resolve<IToolbarButtonControl>()
                        .SetProperties(session, "toolbar_cut.png", (ToolbarPriority) 25, TranslationGetter.Get("Cut"),
                            ToolbarButtonActionType.ActiveWhenSelectionActive);
                buttons.Add(CutButton);
            }
            if (toolbarButtons.HasFlag(ToolbarButtonType.PasteButton))
            {
                PasteButton =
                    Resolver.Resolve<IToolbarButtonControl>()
                        .SetProperties(session, "toolbar_paste.png", (ToolbarPriority) 10, TranslationGetter.Get("Paste"),
                            ToolbarButtonActionType.InactiveWhenSelectionActive);
                buttons.Add(PasteButton);
            }
            if (toolbarButtons.HasFlag(ToolbarButtonType.ShareButton))
            {
                ShareButton =
                    Resolver.Resolve<IToolbarButtonControl>()
                        .SetProperties(session, "toolbar_share.png", (ToolbarPriority) 66, TranslationGetter.Get("Share"),
                            ToolbarButtonActionType.InactiveWhenSelectionActive);
                buttons.Add(ShareButton);
            }
            if (toolbarButtons.HasFlag(ToolbarButtonType.CopyButton))
            {
                CopyButton =
                    Resolver.Resolve<IToolbarButtonControl>()
                        .SetProperties(session, "toolbar_copy.png", (ToolbarPriority) 30, TranslationGetter.Get("Copy"),
                            ToolbarButtonActionType.ActiveWhenSelectionActive);
                buttons.Add(CopyButton);
            }
            if (toolbarButtons.HasFlag(ToolbarButtonType.InstanceSettingsButton))
            {
                SettingsButton =
                    Resolver.Resolve<IToolbarButtonControl>()
                        .SetProperties(session, "toolbar_settings.png", (ToolbarPriority) 55,
                            TranslationGetter.Get("Settings"), ToolbarButtonActionType.ActiveWhenSelectionActive);
                buttons.Add(SettingsButton);
            }
            if (toolbarButtons.HasFlag(ToolbarButtonType.FullscreenButton))
            {
                FullscreenButton =
                    Resolver.Resolve<IToolbarButtonControl>()
                        .SetProperties(session, "toolbar_fullscreen.png", (ToolbarPriority) 20,
                            TranslationGetter.Get("Fullscreen"), ToolbarButtonActionType.AlwaysActive);
                buttons.Add(FullscreenButton);
            }
            if (toolbarButtons.HasFlag(ToolbarButtonType.OpenButton))
            {
                OpenButton =
                    Resolver.Resolve<IToolbarButtonControl>()
                        .SetProperties(session, "toolbar_open.png", (ToolbarPriority) 15, TranslationGetter.Get("Open"),
                            ToolbarButtonActionType.AlwaysActive);
                buttons.Add(OpenButton);
            }
            if (toolbarButtons.HasFlag(ToolbarButtonType.AddFavoriteButton))
            {
                AddFavoriteButton =
                    Resolver.Resolve<IToolbarButtonControl>()
                        .SetProperties(session, "toolbar_addfavorite.png", (ToolbarPriority) 50, TranslationGetter.Get("New favorite"),
                            ToolbarButtonActionType.InactiveWhenSelectionActive);
                buttons.Add(AddFavoriteButton);
            }

            // Fixes the set of buttons that GetButtons returns and CheckButtonsVisible walks.
            _buttons = buttons.ToArray();
        }

        /// <summary>
        /// Requires Init to have run, since _buttons is null before that. A button without a
        /// ShouldBeVisible delegate is always hidden; otherwise the delegate's result decides each
        /// time this runs.
        /// </summary>
        private void CheckButtonsVisible()
        {
            foreach (var button in _buttons)
            {
                if (button.ShouldBeVisible != null)
                {
                    var shouldBeVisible = button.ShouldBeVisible();
                    button.IsVisible = shouldBeVisible;
                }
                else
                    button.IsVisible = false;
            }
        }

        public void UpdateButtons()
        {
            // Hands the visibility check to the resolved IUIThread service, as changing button
            // visibility is UI work.
            uiThread.Invoke(CheckButtonsVisible);
        }

        /// <summary>
        /// Static, so it is resolved once when the class is first used; the resolver must already
        /// know IUIThread by then.
        /// </summary>
        private static readonly IUIThread uiThread = Resolver.Resolve<IUIThread>();

        private bool _actionMode;
        private IToolbarButton[] _buttons;

        /// <summary>
        /// Filled only by Init on iOS, with the create-folder button.
        /// </summary>
        private List<IToolbarButtonControl> _overflowMenuButtons = new List<IToolbarButtonControl>(); 
        
        public List<IToolbarButtonControl> OverflowMenuButtons
        {
            get { return _overflowMenuButtons; }
        }
        
        /// <summary>
        /// These are set only by Init and stay null for any button whose flag was not passed.
        /// </summary>
        public IToolbarButtonControl CreateFolderButton { get; private set; }
        public IToolbarButtonControl RenameButton { get; private set; }
        public IToolbarButtonControl DeleteButton { get; private set; }
        public IToolbarButtonControl CutButton { get; private set; }
        public IToolbarButtonControl PasteButton { get; private set; }
        public IToolbarButtonControl ShareButton { get; private set; }
        public IToolbarButtonControl CopyButton { get; private set; }
        public IToolbarButtonControl SettingsButton { get; private set; }
        public IToolbarButtonControl FullscreenButton { get; private set; }
        public IToolbarButtonControl OpenButton { get; private set; }
        internal IToolbarButtonControl EditDoneButton { get; private set; }
        public IToolbarButtonControl AddFavoriteButton { get; private set; }
    }
}
