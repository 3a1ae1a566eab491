using TalviRa.App.Abstractions;
using Xamarin.Forms;

namespace TalviRa.App.Resources
{
    public enum Theme
    {
        System,
        Light,
        Dark
    }

    /// <summary>
    /// Applies a theme's colours to the application resources and the status bar. System follows
    /// the phone's dark mode.
    /// </summary>
    public static class ThemeHelper
    {
        public static Theme CurrentTheme { get; private set; } = Theme.System;

        /// <summary>
        /// Light or Dark: what CurrentTheme came to when it was applied.
        /// </summary>
        internal static Theme AppliedTheme { get; private set; } = Theme.Light;

        /// <summary>
        /// Does nothing without a running application, or when the theme is already applied and
        /// force is false.
        /// </summary>
        public static void ChangeTheme(Theme theme, bool force = false)
        {
            var app = Application.Current;
            if (app == null || (!force && theme == CurrentTheme))
            {
                return;
            }

            CurrentTheme = theme;
            AppliedTheme = theme != Theme.System ? theme : app.RequestedTheme == OSAppTheme.Dark ? Theme.Dark : Theme.Light;
            foreach (var color in Colors.Themes[AppliedTheme])
            {
                app.Resources[color.Key] = color.Value;
            }

            MainApp.Resolve<IEnvironment>().SetStatusBarColor(Colors.Get("PrimaryBackgroundColor"), AppliedTheme == Theme.Light);
        }
    }
}
