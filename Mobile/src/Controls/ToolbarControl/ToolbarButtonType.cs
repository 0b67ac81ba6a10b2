/*
 * Toolbar buttons as bit flags, one bit each, so a whole set of buttons fits in one value; for
 * example, FullscreenButton | OpenButton is 1536.
 */
using System;

namespace Mobile.Controls.ToolbarControl
{
    [Flags]
    public enum ToolbarButtonType
    {
        None = 0,
        CreateFolderButton = 1,
        RenameButton = 2,
        DeleteButton = 4,
        CutButton = 8,
        PasteButton = 16,
        AddFavoriteButton = 32,
        ShareButton = 64,
        CopyButton = 128,
        InstanceSettingsButton = 256,
        FullscreenButton = 512,
        OpenButton = 1024
    }
}
