using System.Collections.Generic;
using TalviRa.App.Abstractions;

namespace TalviRa.App.Services
{
    /// <summary>
    /// Shows a push message that carries a title and a body as a local notification.
    /// </summary>
    public class PushMessageService : IPushMessageService
    {
        const string TitleKey = "title";
        const string BodyKey = "body";

        readonly ILogger _logger;
        readonly INotificationService _notificationService;

        public PushMessageService(ILogger logger, INotificationService notificationService)
        {
            _logger = logger;
            _notificationService = notificationService;
        }

        /// <summary>
        /// A message without a title or a body is only logged.
        /// </summary>
        public void Handle(IDictionary<string, string> data)
        {
            if (data == null || !data.TryGetValue(TitleKey, out var title) || !data.TryGetValue(BodyKey, out var body))
            {
                _logger.Debug("Push message without title or body");
                return;
            }

            _notificationService.ScheduleNotification(title, body, NotificationChannelType.General);
        }
    }
}
