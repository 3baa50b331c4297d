using System;
using System.Collections.Generic;
using App.Platform.Ioc;
using App.Platform.Services.PushNotificationService;
using Xamarin.Essentials;

namespace App.Platform.Droid.Services
{
    /// <summary>
    /// Registers the device for push messages: the token is the device's address for them, and a
    /// user's topic brings that user's messages.
    /// </summary>
    public class PushNotificationService : IPushNotificationService
    {
        private const string TokenKey = "push_token";

        private readonly HashSet<string> topics = new HashSet<string>();

        public bool Enabled { get; private set; }

        public string Token { get; private set; }

        /// <summary>
        /// The topics subscribed to, one per signed-in user ("user_42").
        /// </summary>
        public IReadOnlyCollection<string> Topics => topics;

        /// <summary>
        /// When enabled, takes the device's token (made on first use and kept with the app's data)
        /// and hands it to the app.
        /// </summary>
        public void Initialization(bool enabled)
        {
            Enabled = enabled;
            if (!enabled)
            {
                return;
            }

            Token = Preferences.Get(TokenKey, null);
            if (Token == null)
            {
                Token = Guid.NewGuid().ToString("N");
                Preferences.Set(TokenKey, Token);
            }

            Resolver.Resolve<App.Platform.Forms.Application>().OnPushNotificationTokenObtained(Token);
        }

        public void Subscribe(long userId)
        {
            if (Enabled)
            {
                topics.Add("user_" + userId);
            }
        }

        public void Unsubscribe(long userId)
        {
            topics.Remove("user_" + userId);
        }
    }
}
