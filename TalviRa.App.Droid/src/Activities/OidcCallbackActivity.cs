/*
 * Receives browser redirects with the talvira URL scheme, hands the full callback URL to any
 * subscribers of a static event, then closes itself and starts the main activity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Plugin.CurrentActivity;
using System;

namespace TalviRa.App.Droid.Activities
{
    [Activity(Label = "TalviRa sign-in")]
    [IntentFilter(new[] { Intent.ActionView },
    Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
    DataScheme = "talvira")]
    public class OidcCallbackActivity : Activity
    {
        // Static, so subscribers need no instance of this activity; each handler receives the raw
        // data string of the intent.
        public static event Action<string> Callbacks;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var callbackURL = Intent?.DataString;

            if (callbackURL != null)
            {
                Callbacks?.Invoke(callbackURL);
            }

            Finish();
            StartActivity(typeof(MainActivity));
        }
    }
}
