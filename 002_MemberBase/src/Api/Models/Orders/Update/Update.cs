/*
 * Message pair for updating an order: the request and the response both carry the order under the
 * "order" key, using the Create shape.
 */
using Newtonsoft.Json;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Order;


namespace Member.Base.Api.Models.Orders.Update
{
    public class Request : RequestMessage
    {
        /// <summary>
        /// Order (required)
        /// </summary>
        [JsonProperty("order")]
        public Create Order { get; set; }
    }

    public class Response : ResponseMessage
    {
        /// <summary>
        /// Order (optional)
        /// </summary>
        [JsonProperty("order")]
        public Create Order { get; set; }
    }
}
