using Newtonsoft.Json;

namespace Member.Base.Api.Models.Stripe.Confirm
{
	/// <summary>
	/// Request.
	/// </summary>
	public partial class Request : Brasalia.Core.Api.RequestMessage
	{
		/// <summary>
		/// StripeHash.
		/// </summary>
		public class StripeHash
		{
			/// <summary>
			/// OrderId.
			/// </summary>
			[JsonProperty(PropertyName = "order_id")]
			public long OrderId { get; set; }

			/// <summary>
			/// CreditCardId.
			/// </summary>
			[JsonProperty(PropertyName = "credit_card_id")]
			public long? CreditCardId { get; set; }

			/// <summary>
			/// PaymentIntentToken.
			/// </summary>
			[JsonProperty(PropertyName = "payment_intent_token")]
			public string PaymentIntentToken { get; set; }
		}

		/// <summary>
		/// Stripe.
		/// </summary>
		[JsonProperty(PropertyName = "stripe")]
		public StripeHash Stripe { get; set; }
	}
}
