// The ids Xamarin.Android's build generates from Resources/ (no Android build here, so written out).
namespace TalviRa.App.Droid
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int AppIcon = 0x7f010000;
        }

        public partial class Id
        {
            public const int sliding_tabs = 0x7f020000;
            public const int toolbar = 0x7f020001;
        }

        public partial class Layout
        {
            public const int Tabbar = 0x7f030000;
            public const int Toolbar = 0x7f030001;
        }

        public partial class Mipmap
        {
            public const int ic_launcher = 0x7f040000;
        }

        public partial class Style
        {
            public const int MainTheme = 0x7f050000;
        }
    }
}
