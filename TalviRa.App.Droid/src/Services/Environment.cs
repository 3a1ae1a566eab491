/*
 * Colours the status bar of the current activity's window on API level 21 and later. On older
 * versions, or when the activity has no window, it does nothing.
 */
using System.Drawing;
using Android.OS;
using Android.Views;
using TalviRa.App.Abstractions;
using Xamarin.Essentials;
using Color = System.Drawing.Color;

namespace TalviRa.App.Droid.Services
{
    public class Environment : IEnvironment
    {
        public void SetStatusBarColor(Color color, bool darkStatusBarTint)
        {
            if ((int) Build.VERSION.SdkInt < 21)
            {
                return;
            }

            var window = Platform.CurrentActivity.Window;
            if (window == null)
            {
                return;
            }

            // The window must draw system bar backgrounds and must not use a translucent status
            // bar for the colour to show.
            window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            window.SetStatusBarColor(color.ToPlatformColor());
        }
    }
}
