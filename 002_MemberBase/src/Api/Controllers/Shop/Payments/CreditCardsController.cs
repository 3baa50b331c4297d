using System.Net.Http;
using System.Threading.Tasks;
using Member.Base.Api.Models.CreditCards.Update;

namespace Member.Base.Api.Controllers.Shop.Payments
{
    public class CreditCardsController : App.Platform.Api.Controller
    {
        /// <summary>
        /// Stores the card behind a Stripe token as the member's card.
        /// </summary>
        public async Task<Response> UpdateAsync(Request request)
        {
            request = request ?? new Request();

            var path = "/api/unified/shop/payments/credit_cards.json";
            var response = await ServiceClient.SendAsync<Request, Response>(path, HttpMethod.Put, request);

            return response;
        }
    }
}
