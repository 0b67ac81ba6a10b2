/*
 * File names of the app's bundled images, grouped by prefix into buttons, document pictures, app
 * icons, media icon buttons, list entries, menus, selection marks, sign-in tabs and toolbar
 * actions.
 */
namespace Mobile.Styles
{
    /// <summary>
    /// Each constant is a plain string, so a misspelled or renamed file is not caught at compile
    /// time. Each underscore-separated part of the file name becomes one capitalised word, so
    /// iconbutton_personadd becomes IconbuttonPersonadd and toolbar_folder_add becomes
    /// ToolbarFolderAdd.
    /// </summary>
    internal static class ImageResources
    {
        /// <summary>
        /// Background is the only JPEG, and every other entry is a PNG.
        /// </summary>
        internal const string Background = "background.jpg";
        internal const string ButtonLogout = "button_logout.png";
        internal const string ButtonPassword = "button_password.png";
        internal const string ButtonSave = "button_save.png";
        /// <summary>
        /// The number in these four names is copied from the file name, and the names are listed in
        /// string order, so 320 comes before 44 and 64.
        /// </summary>
        internal const string Document22 = "document_22.png";
        internal const string Document320 = "document_320.png";
        internal const string Document44 = "document_44.png";
        internal const string Document64 = "document_64.png";
        /// <summary>
        /// Icon names keep both numbers of the file name, joined by x, and also follow string
        /// order, so 512x512 comes before 57x57.
        /// </summary>
        internal const string Icon29x29 = "icon_29x29.png";
        internal const string Icon40x40 = "icon_40x40.png";
        internal const string Icon50x50 = "icon_50x50.png";
        internal const string Icon512x512 = "icon_512x512.png";
        internal const string Icon57x57 = "icon_57x57.png";
        internal const string Icon60x60 = "icon_60x60.png";
        internal const string Icon72x72 = "icon_72x72.png";
        internal const string Icon76x76 = "icon_76x76.png";
        /// <summary>
        /// Icon buttons cover delete, pause, add person, play, skip next, skip previous and stop.
        /// </summary>
        internal const string IconbuttonDelete = "iconbutton_delete.png";
        internal const string IconbuttonPause = "iconbutton_pause.png";
        internal const string IconbuttonPersonadd = "iconbutton_personadd.png";
        internal const string IconbuttonPlay = "iconbutton_play.png";
        internal const string IconbuttonSkipnext = "iconbutton_skipnext.png";
        internal const string IconbuttonSkipprev = "iconbutton_skipprev.png";
        internal const string IconbuttonStop = "iconbutton_stop.png";
        /// <summary>
        /// List icons cover device and drive kinds, file types by application or media, and the
        /// favourites, shares and camera roll entries.
        /// </summary>
        internal const string ListAndroid = "list_android.png";
        internal const string ListAudiofile = "list_audiofile.png";
        internal const string ListCameraroll = "list_cameraroll.png";
        internal const string ListCd = "list_cd.png";
        internal const string ListDesktop = "list_desktop.png";
        internal const string ListDownload = "list_download.png";
        internal const string ListDriveremovable = "list_driveremovable.png";
        internal const string ListExcel = "list_excel.png";
        internal const string ListFavorite = "list_favorite.png";
        internal const string ListFile = "list_file.png";
        internal const string ListFolder = "list_folder.png";
        internal const string ListHarddisk = "list_harddisk.png";
        internal const string ListImage = "list_image.png";
        internal const string ListInstance = "list_instance.png";
        internal const string ListIos = "list_ios.png";
        internal const string ListMusic = "list_music.png";
        internal const string ListNetworkdrive = "list_networkdrive.png";
        internal const string ListPdf = "list_pdf.png";
        internal const string ListPowerpoint = "list_powerpoint.png";
        internal const string ListSdcard = "list_sdcard.png";
        internal const string ListShares = "list_shares.png";
        internal const string ListVideofile = "list_videofile.png";
        internal const string ListWord = "list_word.png";
        internal const string Logo = "logo.png";
        /// <summary>
        /// Menu images include two selection toggles, MenuSelectionon and MenuSelectionoff, which
        /// are different files from SelectionOn and SelectionOff below.
        /// </summary>
        internal const string MenuAbout = "menu_about.png";
        internal const string MenuContact = "menu_contact.png";
        internal const string MenuDebuglog = "menu_debuglog.png";
        internal const string MenuDelete = "menu_delete.png";
        internal const string MenuEmail = "menu_email.png";
        internal const string MenuMore = "menu_more.png";
        internal const string MenuOpen = "menu_open.png";
        internal const string MenuProfile = "menu_profile.png";
        internal const string MenuSelectionoff = "menu_selectionoff.png";
        internal const string MenuSelectionon = "menu_selectionon.png";
        internal const string PickerDropdown = "picker_dropdown.png";
        internal const string SelectionOff = "selection_off.png";
        internal const string SelectionOn = "selection_on.png";
        /// <summary>
        /// One tab image for each sign-in page type: Google sign-in, register and sign-in.
        /// </summary>
        internal const string TabbedpageGooglesignin = "tabbedpage_googlesignin.png";
        internal const string TabbedpageRegister = "tabbedpage_register.png";
        internal const string TabbedpageSignin = "tabbedpage_signin.png";
        /// <summary>
        /// Toolbar images share names with most IToolbarControl buttons, but ToolbarEditdone has no
        /// matching button there.
        /// </summary>
        internal const string ToolbarAddfavorite = "toolbar_addfavorite.png";
        internal const string ToolbarCopy = "toolbar_copy.png";
        internal const string ToolbarCut = "toolbar_cut.png";
        internal const string ToolbarDelete = "toolbar_delete.png";
        internal const string ToolbarEditdone = "toolbar_editdone.png";
        internal const string ToolbarFolderAdd = "toolbar_folder_add.png";
        internal const string ToolbarFullscreen = "toolbar_fullscreen.png";
        internal const string ToolbarOpen = "toolbar_open.png";
        internal const string ToolbarPaste = "toolbar_paste.png";
        internal const string ToolbarRename = "toolbar_rename.png";
        internal const string ToolbarSettings = "toolbar_settings.png";
        internal const string ToolbarShare = "toolbar_share.png";
    }
}
