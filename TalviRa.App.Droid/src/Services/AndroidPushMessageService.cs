/*
 * Receives Firebase Cloud Messaging callbacks on Android. A new registration token is saved in app
 * storage under the push-token key, and each incoming message's data map is handed to the shared
 * push message service.
 */
using Android.App;
using Firebase.Messaging;
using TalviRa.Abstractions;
using TalviRa.App.Abstractions;
using Prism;
using Prism.Ioc;
using StorageKey = TalviRa.App.Abstractions.StorageKey;

namespace TalviRa.App.Droid.Services
{
    [Service]
    [IntentFilter(new[] {"com.google.firebase.MESSAGING_EVENT"})]
    [IntentFilter(new[] {"com.google.firebase.INSTANCE_ID_EVENT"})]
    public class AndroidPushMessageService : FirebaseMessagingService
    {
        private readonly ILogger _logger;
        private readonly IStorage _storage;
        private readonly IPushMessageService _pushMessageService;

        // Android creates this service itself, so its dependencies come from the Prism container,
        // which must already be set up when the service starts.
        public AndroidPushMessageService()
        {
            _logger = PrismApplicationBase.Current.Container.Resolve<ILogger>();
            _storage = PrismApplicationBase.Current.Container.Resolve<IStorage>();
            _pushMessageService = PrismApplicationBase.Current.Container.Resolve<IPushMessageService>();
        }
        public override void OnNewToken(string token)
        {
            base.OnNewToken(token);

            _logger.Verbose("Received new FCM token");
            _storage.Store(StorageKey.PushToken, token);
        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            base.OnMessageReceived(message);

            _logger.Info("Push message received");
            _pushMessageService.Handle(message.Data);
        }
    }
}
