/*
 * Holds the Stripe key string as a settable property.
 */
namespace App.Platform.Services
{
    public class StripeSettings
    {
        public string Key { get; set; }
    }
}
