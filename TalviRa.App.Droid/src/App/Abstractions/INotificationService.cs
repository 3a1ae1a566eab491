using System;

namespace TalviRa.App.Abstractions
{
    /// <summary>
    /// Shows local notifications and tells the app about notifications it receives.
    /// </summary>
    public interface INotificationService
    {
        event EventHandler<NotificationEventArgs> NotificationReceived;

        /// <summary>
        /// Shows the notification on the given channel and returns its id.
        /// </summary>
        int ScheduleNotification(string title, string message, NotificationChannelType notificationChannel);

        void ReceiveNotification(string title, string message);
    }
}
