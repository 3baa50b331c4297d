using Brasalia.Core.Api;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Shop.Purchase
{
	/// <summary>
	/// Response.
	/// </summary>
	public partial class Response : ResponseMessage
	{
		/// <summary>
		/// PaymentIntent.
		/// </summary>
		[JsonProperty(PropertyName = "payment_intent")]
		public PaymentIntent PaymentIntent { get; set; }
	}
}
