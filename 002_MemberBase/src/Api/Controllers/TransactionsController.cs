/*
 * Fetches the member's money transactions with one GET through the inherited service client. A
 * null request is replaced by an empty one, so the call goes out with default values.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Member.Base.Api.Models.Transactions.Money;

namespace Member.Base.Api.Controllers
{
    public class TransactionsController : App.Platform.Api.Controller
    {
        /// <summary>
        /// The member's money payments within the filtered period.
        /// </summary>
        public async Task<Response> MoneyAsync(Request request)
        {
            request = request ?? new Request();

            var path = "/api/unified/transactions/money.json";
            var response = await ServiceClient.SendAsync<Request, Response>(path, HttpMethod.Get, request);

            return response;
        }
    }
}
