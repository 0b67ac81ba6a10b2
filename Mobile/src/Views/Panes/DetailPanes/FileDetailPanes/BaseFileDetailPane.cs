/*
 * Base for detail panes that show a single file, supplying the title and a toolbar whose buttons
 * act on that file. Subclasses provide CurrentFile and OpenClicked and call BuildToolbar.
 * BuildToolbar always adds the favorite button, wires each button the resolved toolbar created to
 * a command and a visibility predicate, and hides the toolbar while fullscreen is on. Delete and
 * favorite actions go through the session's GuiSession, using the parent item as the containing
 * folder.
 */
using System;

using Xamarin.Forms;

using SharedClasses.DependencyResolver;
using SharedClasses.Utilities;

using MobileInterfaces;
using MobileInterfaces.Controls;
using Mobile.Controls.ToolbarControl;
using Mobile.Controls.Buttons;
using Mobile.Controls.GenericLabels;
using Mobile.Controls.ExtendedLabels;
using Mobile.ViewModels;
using Mobile.ViewModels.EventArgsObjects;
using Mobile.Extensions;
using Mobile.Themes.Icons;
using Mobile.MobileDependencyServices;
using Mobile.Media.Jukebox;
using Mobile.Media.Buttons;
using Mobile.Media.SlideShow;
using Mobile.Media.SlideShow.Settings;
using Components.Favorites;

using SharedClasses.Defines;
using SharedClasses.Interfaces;



namespace Mobile.Views.Panes.DetailPanes.FileDetailPanes
{
    abstract class BaseFileDetailPane:DetailPane
    {
        protected BaseFileDetailPane(Interfaces.ISession session, Color backgroundColorInWindowMode, BaseViewModel parentItem) : base(session, backgroundColorInWindowMode)
        {
            // Kept only to supply ParentFolder for the delete check and for deletion.
            this.parentItem = parentItem; 
        }

        protected IToolbarControl Toolbar { get; private set; }


        public override string Title
        {
            get
            {
                return CurrentFile != null ? CurrentFile.Title : String.Empty;
            }
        }

        private BaseViewModel parentItem;

        protected void BuildToolbar(ToolbarButtonType toolbarButtons)
        {
            // The favorite button is added whatever flags the subclass passes.
            toolbarButtons |= ToolbarButtonType.AddFavoriteButton;
            Toolbar = SharedClasses.DependencyResolver.Resolver.Resolve<IToolbarControl>();
            Toolbar.Init(Session,toolbarButtons);

            // Each button is wired only if the toolbar actually created it.
            if(Toolbar.FullscreenButton!=null)
            {
                Toolbar.FullscreenButton.Command=new Command(FullscreenClicked);
                Toolbar.FullscreenButton.ShouldBeVisible = ShowFullscreenBn;
            }

            if(Toolbar.OpenButton!=null)
            {
                Toolbar.OpenButton.Command=new Command(OpenClicked);
                Toolbar.OpenButton.ShouldBeVisible = ShowOpenBn;
            }

            if (Toolbar.AddFavoriteButton != null)
            {
                Toolbar.AddFavoriteButton.Command = new Command(AddFavoriteClicked);
                Toolbar.AddFavoriteButton.ShouldBeVisible = ShowAddFavoriteButton;
            }

            if (Toolbar.DeleteButton != null)
            {
                Toolbar.DeleteButton.Command = new Command(DeleteClicked);
                Toolbar.DeleteButton.ShouldBeVisible = ShowDeleteButton;
            }

            // Toolbar visibility is the inverse of ShowFullscreen: entering fullscreen hides the
            // toolbar, and leaving shows it again.
            FullscreenModeChanged += async (sender, e) =>
                {
                    await Toolbar.SetVisibility(!ShowFullscreen);
                };

        }

        bool ShowDeleteButton()
        {
            // The current file is wrapped in a one-element array for the multi-item GuiSession
            // calls.
            FolderFileNodeViewModel[] items= { CurrentFile };
            return Session.GuiSession.ShowDeleteButton(ParentFolder, items);
        }

        async void DeleteClicked()
        {
            FolderFileNodeViewModel[] items = { CurrentFile };
            var success = await Session.GuiSession.DeleteAsync(ParentFolder, items);
            // NotifyDeleted runs only when GuiSession reports success.
            if (success)
                NotifyDeleted();
        }

        async void AddFavoriteClicked()
        {
            await Session.GuiSession.AddFavoriteAsync(CurrentFile);
            // Refreshes the toolbar buttons after the favorite has been added.
            Toolbar.UpdateButtons();
        }

        protected FolderFileNodeViewModel ParentFolder
        {
            get
            {
                // Null when the parent item is not a FolderFileNodeViewModel.
                FolderFileNodeViewModel result = parentItem as FolderFileNodeViewModel;
                return result; 
            }
        }

        bool ShowAddFavoriteButton()
        {
            var currentFile = CurrentFile;
            return currentFile != null && Session.GuiSession.ShowAddFavoriteButton(currentFile);
        }


        static bool ShowFullscreenBn()
        {
            return true;
        }

        protected void FullscreenClicked()
        {
            ShowFullscreen = !ShowFullscreen;
        }


        protected abstract FolderFileNodeViewModel CurrentFile { get; }
        
        protected  bool ShowOpenBn()
        {
            var file = CurrentFile;
            if(file!=null)
            {
                // The text after the last dot is taken as the extension, so "a.tar.gz" gives "gz".
                // A title with no dot uses the whole title.
                var parts= file.Title.Split('.');
                var ext=parts[parts.Length-1];
                var mimeType=SharedClasses.ToolsMimeTypes.GetMimeType(ext);
                // The Open button is shown only if the external file handler accepts the MIME type
                // derived from that extension.
                return SharedClasses.DependencyResolver.Resolver.Resolve<IExternalFileHandler>().CanMimeTypeBeOpenedExternal(mimeType);
            }
            return false;
        }

        protected abstract void OpenClicked();
        

    }
}
