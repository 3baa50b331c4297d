/*
 * Defines the messages for a checkout through Spreedly. Request wraps the Spreedly body under the
 * "spreedly" key. Response returns either the purchased order or the error entries.
 */
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize.Error;
using Member.Base.Api.Models.Serialize.Order;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Shop.Payments.Spreedly.Checkout
{
	public class Spreedly
	{
		public Spreedly() {}

		[JsonProperty ( "payment_provider" )]
		public string PaymentProvider { get; set; }

		/// <summary>
		/// OrderId and CreditCardId are int here, while the wallet checkout uses long for its order
		/// id, so very large ids do not fit here.
		/// </summary>
		[JsonProperty ( "order_id" )]
		public int OrderId { get; set; }

		[JsonProperty ( "credit_card_id" )]
		public int CreditCardId { get; set; }

		[JsonProperty ( "token" )]
		public string Token { get; set; }
	}

	public class Request : RequestMessage
	{
		public Request() {}

		[JsonProperty ( "spreedly" )]
		public Spreedly Spreedly { get; set; }
	}

	/// <summary>
	/// A caller reads Order on success and checks Errors otherwise, since both come from the same
	/// message.
	/// </summary>
	public class Response : ResponseMessage
	{
		public Response() {}

		[JsonProperty ( "order" )]
		public Purchased Order { get; set; }

		[JsonProperty ( "errors" )]
		public Index[] Errors { get; set; }
	}
}
