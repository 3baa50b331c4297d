/*
 * Creates a Stripe card payment method from raw card fields and returns its id. The constructor
 * sets the process-wide Stripe API key from configuration, so it must run before any call.
 */
using System.Threading.Tasks;
using App.Platform.Ioc;
using Stripe;

namespace App.Platform.Services.PaymentsService
{
    public class Stripe : IStripe
    {
        public Stripe(IConfiguration configuration)
        {
            StripeConfiguration.ApiKey = configuration.Stripe.Key;
        }

        public Task<string> CreatePaymentMethodToken(string cardNumber, int expiresMonth, int expiresYear, int cvc)
        {
            var options = new PaymentMethodCreateOptions
            {
                Type = "card",
                Card = new PaymentMethodCardOptions
                {
                    Number = cardNumber,
                    ExpMonth = expiresMonth,
                    ExpYear = expiresYear,
                    Cvc = cvc.ToString(),
                }
            };

            var service = new PaymentMethodService();
            // Create runs synchronously, so the returned Task is already completed.
            var paymentMethod = service.Create(options);

            return Task.FromResult(paymentMethod.Id);
        }
    }
}
