// Stand-in for Firebase Cloud Messaging (Xamarin.Firebase.Messaging): the service base the app
// derives from. Firebase calls OnNewToken when the device gets a token and OnMessageReceived for each
// push message; here the host or a test makes those calls with a token or a RemoteMessage it builds.
using System.Collections.Generic;

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnNewToken(string token)
        {
        }

        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }
    }

    /// <summary>
    /// A push message and its data payload.
    /// </summary>
    public class RemoteMessage : Java.Lang.Object
    {
        public RemoteMessage(IDictionary<string, string> data)
        {
            Data = data;
        }

        public IDictionary<string, string> Data { get; }
    }
}
