/*
 * Sends the two card payment steps as POSTs to fixed paths: checkout first, then confirm when the
 * charge needs it. Each step has its own request and response models, and each reply is returned
 * unchanged.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Member.Base.Api.Controllers.Shop.Payments
{
    /// <summary>
    /// Card payment of an order: checkout charges it, confirm finishes a charge that needed the
    /// member's extra authentication.
    /// </summary>
    public class StripeController : App.Platform.Api.Controller
    {
        public async Task<Models.Stripe.Checkout.Response> CheckoutAsync(Models.Stripe.Checkout.Request request)
        {
            // An empty request stands in for null before the checkout POST.
            request = request ?? new Models.Stripe.Checkout.Request();

            var path = "/api/unified/shop/payments/stripe/checkout.json";
            var response = await ServiceClient.SendAsync<Models.Stripe.Checkout.Request, Models.Stripe.Checkout.Response>(path, HttpMethod.Post, request);

            return response;
        }

        public async Task<Models.Stripe.Confirm.Response> ConfirmAsync(Models.Stripe.Confirm.Request request)
        {
            request = request ?? new Models.Stripe.Confirm.Request();

            var path = "/api/unified/shop/payments/stripe/confirm.json";
            // Confirm has its own path next to checkout, so the two steps are separate calls.
            var response = await ServiceClient.SendAsync<Models.Stripe.Confirm.Request, Models.Stripe.Confirm.Response>(path, HttpMethod.Post, request);

            return response;
        }
    }
}
