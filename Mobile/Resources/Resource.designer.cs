// Made by make_resource_class.py from aapt's R.java: do not edit.
namespace Mobile.Android
{
    public partial class Resource
    {
        public partial class Color
        {
            public const int accent = 2130968578; // 0x7f040002
            public const int primary = 2130968576; // 0x7f040000
            public const int secondary = 2130968577; // 0x7f040001
        }
        public partial class Drawable
        {
            public const int ab_selector = 2130837504; // 0x7f020000
            public const int content_titlebar_selector = 2130837505; // 0x7f020001
            public const int dialog_icon = 2130837569; // 0x7f020041
            public const int spinner_default = 2130837506; // 0x7f020002
            public const int toolbar_addfavorite = 2130837518; // 0x7f02000e
            public const int toolbar_button = 2130837507; // 0x7f020003
            public const int toolbar_copy = 2130837514; // 0x7f02000a
            public const int toolbar_cut = 2130837511; // 0x7f020007
            public const int toolbar_delete = 2130837510; // 0x7f020006
            public const int toolbar_folder_add = 2130837508; // 0x7f020004
            public const int toolbar_fullscreen = 2130837516; // 0x7f02000c
            public const int toolbar_open = 2130837517; // 0x7f02000d
            public const int toolbar_paste = 2130837512; // 0x7f020008
            public const int toolbar_rename = 2130837509; // 0x7f020005
            public const int toolbar_settings = 2130837515; // 0x7f02000b
            public const int toolbar_share = 2130837513; // 0x7f020009
        }
        public partial class Id
        {
            public const int ToolbarLayout = 2131492864; // 0x7f0c0000
            public const int actionMenu = 2131492865; // 0x7f0c0001
        }
        public partial class Layout
        {
            public const int toolbar = 2130903040; // 0x7f030000
        }
        public partial class Style
        {
            public const int DialogTheme = 2131427524; // 0x7f0b00c4
            public const int RaldelixTheme = 2131427328; // 0x7f0b0000
        }
    }
}
