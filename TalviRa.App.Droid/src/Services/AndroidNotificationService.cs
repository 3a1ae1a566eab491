using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using AndroidX.Core.App;
using TalviRa.App.Abstractions;
using System;
using System.Linq;
using Application = Android.App.Application;

namespace TalviRa.App.Droid.Services
{
    public class AndroidNotificationService : INotificationService
    {
        private readonly NotificationManager _manager = (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);

        private const string TitleKey = "title";
        private const string MessageKey = "message";
        private int _messageId = -1;

        public event EventHandler<NotificationEventArgs> NotificationReceived;

        // This method is used both to schedule and send notifications
        public int ScheduleNotification(string title, string message, NotificationChannelType notificationChannel)
        {
            CreateNotificationChannel(notificationChannel);
            // Post-increment means the first id handed out is -1, then 0, 1 and so on. Each
            // returned id matches the one passed to Notify.
            int messageId = _messageId++;

            using var intent = new Intent(Application.Context, typeof(MainActivity));
            intent.PutExtra(TitleKey, title);
            intent.PutExtra(MessageKey, message);

            // The message id is the request code, so each notification gets a pending intent of
            // its own, with its own extras. OneShot lets the pending intent be sent only once.
            var pendingIntent = PendingIntent.GetActivity(Application.Context, messageId, intent, PendingIntentFlags.OneShot);

            using (var builder = new NotificationCompat.Builder(Application.Context, notificationChannel.ToString()))
            {

            // Tapping the notification opens MainActivity with the title and message extras.
            builder.SetContentIntent(pendingIntent)
                          .SetContentTitle(title)
                          .SetContentText(message)
                          .SetLargeIcon(BitmapFactory.DecodeResource(Application.Context.Resources, Resource.Drawable.AppIcon))
                          .SetSmallIcon(Resource.Drawable.AppIcon)
                          .SetDefaults((int)NotificationDefaults.Sound | (int)NotificationDefaults.Vibrate);
            
                var notification = builder.Build();
                _manager.Notify(messageId, notification);

            }
            return messageId;
        }

        public void ReceiveNotification(string title, string message)
        {
            var args = new NotificationEventArgs(title, message);
            // The sender is always null.
            NotificationReceived?.Invoke(null, args);
        }

        void CreateNotificationChannel(NotificationChannelType notificationChannel)
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                //Notification channels are new in API 26 (and not a part of the support library). There is no need to create a notification 
                //channel on older versions of Android.
                return;
            }

            // The enum name is both the channel id and its user-visible name. Renaming an enum
            // value therefore creates a new channel and leaves the old one in place.
            if (!_manager.NotificationChannels.Any(c => c.Id == notificationChannel.ToString()))
            {
                using (var channelNameJava = new Java.Lang.String(notificationChannel.ToString()))
                using (var channel = new NotificationChannel(notificationChannel.ToString(), channelNameJava, NotificationImportance.Default)
                {
                    Description = notificationChannel.Description()
                })
                {
                    _manager.CreateNotificationChannel(channel);
                }                
            }
        }        
    }
}
