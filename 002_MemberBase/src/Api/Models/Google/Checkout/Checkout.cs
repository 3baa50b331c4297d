using Newtonsoft.Json;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Order;


namespace Member.Base.Api.Models.Google.Checkout
{
    /// <summary>
    /// Sends a store purchase receipt for an order; OrderId is non-nullable, so leaving it unset
    /// sends 0.
    /// </summary>
    public class Request : RequestMessage
    {
        /// <summary>
        /// Order id (required)
        /// </summary>
        [JsonProperty("order_id")]
        public long OrderId { get; set; }

        /// <summary>
        /// Receipt content (required)
        /// </summary>
        [JsonProperty("receipt")]
        public string Receipt { get; set; }
    }

    /// <summary>
    /// The purchased order once the server has checked the receipt.
    /// </summary>
    public class Response : ResponseMessage
    {
        /// <summary>
        /// Order (optional)
        /// </summary>
        [JsonProperty("order")]
        public Purchased Order { get; set; }
    }
}
