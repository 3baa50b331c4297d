/*
 * Defines the messages for paying an order from the wallet. Request wraps only the order id under
 * the "wallet" key. Response returns the purchased order or the error entries.
 */
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize.Error;
using Member.Base.Api.Models.Serialize.Order;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Shop.Payments.Wallet.Checkout
{
	public class Wallet
	{
		public Wallet() {}

		/// <summary>
		/// A long, unlike the int order id of the Spreedly checkout.
		/// </summary>
		[JsonProperty ( "order_id" )]
		public long OrderId { get; set; }
	}

	public class Request : RequestMessage
	{
		public Request() {}

		[JsonProperty ( "wallet" )]
		public Wallet Wallet { get; set; }
	}

	public class Response : ResponseMessage
	{
		public Response() {}

		[JsonProperty ( "order" )]
		public Purchased Order { get; set; }

		[JsonProperty ( "errors" )]
		public Index[] Errors { get; set; }
	}
}
