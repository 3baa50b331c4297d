/*
 * Toggles push notifications at setup, and subscribes or unsubscribes a user by a numeric id.
 */
namespace App.Platform.Services.PushNotificationService
{
    public interface IPushNotificationService
    {
        bool Enabled { get; }

        void Initialization(bool enabled);

        void Subscribe(long userId);

        void Unsubscribe(long userId);
    }
}
