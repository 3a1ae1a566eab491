using Android.App;
using Android.Content;
using Java.Lang;
using Laerdal.Xamarin.Dfu.Android;

namespace TalviRa.App.Droid.Services
{
    /// <summary>
    /// The Android service that performs the DFU transfer. Its notifications open
    /// NotificationActivity.
    /// </summary>
    [Service]
    class DfuService : DfuBaseService
    {
        protected override Class NotificationTarget => Class.FromType(typeof(NotificationActivity));
    }

    [Activity]
    class NotificationActivity : Activity
    {
        /// <summary>
        /// When tapped with no app task running, it starts the app (MainActivity) in a new task,
        /// carrying the extras along. It always finishes immediately.
        /// </summary>
        protected override void OnCreate(Android.OS.Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (IsTaskRoot)
            {
                var intent = new Intent(this, Class.FromType(typeof(MainActivity)));
                intent.SetFlags(ActivityFlags.NewTask);
                intent.PutExtras(Intent.Extras);
                StartActivity(intent);
            }

            Finish();
        }
    }
}
