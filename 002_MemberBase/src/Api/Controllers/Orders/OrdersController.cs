/*
 * Updates one order by sending a PUT to /api/unified/orders/orders/{id}.json through the inherited
 * ServiceClient. An empty request is used when none is given, and the typed response is returned
 * unchanged.
 */
using Member.Base.Api.Models.Orders.Update;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Member.Base.Api.Controllers.Orders
{
    public class OrdersController : App.Platform.Api.Controller
    {
        public async Task<Models.Orders.Update.Response> UpdateAsync(long id, Models.Orders.Update.Request request = null)
        {
            request = request ?? new Models.Orders.Update.Request();

            var path = "/api/unified/orders/orders/" + String.Format("{0}", id);
            path += ".json";
            var response = await ServiceClient.SendAsync<Models.Orders.Update.Request, Models.Orders.Update.Response>(path, HttpMethod.Put, request);

            return response;
        }
    }
}
