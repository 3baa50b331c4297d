using App.Platform.Ioc;
using App.Platform.Services.PushNotificationService;
using Firebase.Messaging;

namespace App.Platform.Droid.Services
{
    /// <summary>
    /// Registers the device for push messages with Firebase: the token is the device's address for
    /// them, and a user's topic brings that user's messages.
    /// </summary>
    public class PushNotificationService : IPushNotificationService
    {
        public bool Enabled { get; private set; }

        /// <summary>
        /// When enabled, asks Firebase for the device's token and hands it to the app.
        /// </summary>
        public async void Initialization(bool enabled)
        {
            Enabled = enabled;
            if (!enabled)
            {
                return;
            }

            var token = await FirebaseMessaging.Instance.GetToken();
            Resolver.Resolve<App.Platform.Forms.Application>().OnPushNotificationTokenObtained(token);
        }

        /// <summary>
        /// The topics are one per user ("user_42").
        /// </summary>
        public void Subscribe(long userId)
        {
            if (Enabled)
            {
                FirebaseMessaging.Instance.SubscribeToTopic("user_" + userId);
            }
        }

        public void Unsubscribe(long userId)
        {
            FirebaseMessaging.Instance.UnsubscribeFromTopic("user_" + userId);
        }
    }
}
