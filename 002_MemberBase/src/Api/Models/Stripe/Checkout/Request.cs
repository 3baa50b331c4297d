using Newtonsoft.Json;

namespace Member.Base.Api.Models.Stripe.Checkout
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
			/// PaymentMethodToken.
			/// </summary>
			[JsonProperty(PropertyName = "payment_method_token")]
			public string PaymentMethodToken { get; set; }
		}

		/// <summary>
		/// Stripe.
		/// </summary>
		[JsonProperty(PropertyName = "stripe")]
		public StripeHash Stripe { get; set; }
	}
}
