/*
 * Event data carrying a notification's title and message, both fixed when it is constructed.
 */
using System;

namespace TalviRa.App.Abstractions
{
    public class NotificationEventArgs : EventArgs
    {
        public NotificationEventArgs(string title, string message)
        {
            Title = title;
            Message = message;
        }

        public string Title { get; }
        public string Message { get; }
    }
}
