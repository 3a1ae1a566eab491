using System.Collections.Generic;
using Xamarin.Forms;

namespace TalviRa.App.Resources
{
    /// <summary>
    /// The colours of each theme; every theme defines every key.
    /// </summary>
    public static class Colors
    {
        internal static readonly IReadOnlyDictionary<Theme, IReadOnlyDictionary<string, Color>> Themes = new Dictionary<Theme, IReadOnlyDictionary<string, Color>>
        {
            [Theme.Light] = new Dictionary<string, Color>
            {
                ["PrimaryBackgroundColor"] = Color.FromHex("#FFFFFF"),
                ["SecondaryBackgroundColor"] = Color.FromHex("#F2F2F7")
            },
            [Theme.Dark] = new Dictionary<string, Color>
            {
                ["PrimaryBackgroundColor"] = Color.FromHex("#000000"),
                ["SecondaryBackgroundColor"] = Color.FromHex("#1C1C1E")
            }
        };

        /// <summary>
        /// The key's colour in the theme applied last.
        /// </summary>
        public static Color Get(string key) => Themes[ThemeHelper.AppliedTheme][key];
    }
}
