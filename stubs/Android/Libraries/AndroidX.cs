// Stand-in for AndroidX (Xamarin.AndroidX.Core's NotificationCompat.Builder and
// Xamarin.AndroidX.Browser's custom tabs): a custom tab opens its URL by starting the browser
// activity, which the Android stand-in prints and records in Context.StartedActivities.
using Android.App;
using Android.Content;
using Android.Graphics;

namespace AndroidX.Core.App
{
    public class NotificationCompat : Java.Lang.Object
    {
        /// <summary>
        /// Collects a notification's parts; Build makes a new Notification of them each time.
        /// </summary>
        public class Builder : Java.Lang.Object
        {
            readonly string _channelId;
            PendingIntent _contentIntent;
            string _title;
            string _text;
            Bitmap _largeIcon;
            int _smallIcon;
            int _defaults;

            public Builder(Context context, string channelId)
            {
                _channelId = channelId;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                _contentIntent = intent;
                return this;
            }

            public Builder SetContentTitle(string title)
            {
                _title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                _text = text;
                return this;
            }

            public Builder SetLargeIcon(Bitmap icon)
            {
                _largeIcon = icon;
                return this;
            }

            public Builder SetSmallIcon(int icon)
            {
                _smallIcon = icon;
                return this;
            }

            public Builder SetDefaults(int defaults)
            {
                _defaults = defaults;
                return this;
            }

            public Notification Build()
            {
                var notification = new Notification
                {
                    ChannelId = _channelId,
                    ContentIntent = _contentIntent,
                    Icon = _smallIcon,
                    LargeIcon = _largeIcon,
                    Defaults = _defaults
                };
                notification.Extras.PutString(Notification.ExtraTitle, _title);
                notification.Extras.PutString(Notification.ExtraText, _text);
                return notification;
            }
        }
    }
}

namespace AndroidX.Browser.CustomTabs
{
    public class CustomTabsSession : Java.Lang.Object
    {
    }

    /// <summary>
    /// Binds an activity to the browser's custom-tabs service and holds the session.
    /// </summary>
    public class CustomTabsActivityManager : Java.Lang.Object
    {
        public CustomTabsActivityManager(Activity activity)
        {
        }

        public CustomTabsSession Session { get; } = new CustomTabsSession();
    }

    public class CustomTabsIntent : Java.Lang.Object
    {
        CustomTabsIntent()
        {
        }

        /// <summary>
        /// The browser intent that LaunchUrl starts.
        /// </summary>
        public Intent Intent { get; } = new Intent(Intent.ActionView);

        public void LaunchUrl(Context context, Android.Net.Uri url)
        {
            Intent.SetData(url);
            context.StartActivity(Intent);
        }

        public class Builder : Java.Lang.Object
        {
            public Builder(CustomTabsSession session)
            {
            }

            public Builder SetShowTitle(bool showTitle) => this;

            public CustomTabsIntent Build() => new CustomTabsIntent();
        }
    }
}
