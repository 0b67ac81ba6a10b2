/*
 * Toolbar with named buttons for fullscreen, open, paste, rename, folder creation, settings,
 * favourites, share, delete, cut and copy, plus a separate list of overflow buttons.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Mobile.Controls;
using MobileInterfaces.Controls;
using MobileInterfaces.Controls.ToolbarControl;
using SharedClasses.DependencyResolver;
using Xamarin.Forms;
namespace Mobile.MobileDependencyServices
{
    internal interface IToolbarControl : IToolbar, IDependencyService
    {
        /// <summary>
        /// This is a mutable List, so callers can change the overflow buttons directly.
        /// </summary>
        List<IToolbarButtonControl> OverflowMenuButtons { get; }
        /// <summary>
        /// Returns a Task, so visibility changes can be awaited, unlike UpdateButtons.
        /// </summary>
        Task SetVisibility(bool visible);
        IToolbarButtonControl FullscreenButton { get; }
        IToolbarButtonControl OpenButton { get; }
        IToolbarButtonControl PasteButton { get; }
        IToolbarButtonControl RenameButton { get; }
        IToolbarButtonControl CreateFolderButton { get; }
        IToolbarButtonControl SettingsButton { get; }
        void UpdateButtons();
        IToolbarButtonControl AddFavoriteButton { get; }
        IToolbarButtonControl ShareButton { get; }
        IToolbarButtonControl DeleteButton { get; }
        IToolbarButtonControl CutButton { get; }
        IToolbarButtonControl CopyButton { get; }
        /// <summary>
        /// Takes the current session and a ToolbarButtonType value.
        /// </summary>
        void Init(Interfaces.ISession curSession, ToolbarControl.ToolbarButtonType toolbarButtons);
        View View { get; }

    }
}
