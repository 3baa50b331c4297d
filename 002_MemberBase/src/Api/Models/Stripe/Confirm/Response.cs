using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize.Error;
using Member.Base.Api.Models.Serialize.Order;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Member.Base.Api.Models.Stripe.Confirm
{
	/// <summary>
	/// Response.
	/// </summary>
	public partial class Response : ResponseMessage
	{
		/// <summary>
		/// Order.
		/// </summary>
		[JsonProperty(PropertyName = "order")]
		public Purchased Order { get; set; }

		/// <summary>
		/// Errors.
		/// </summary>
		[JsonProperty(PropertyName = "errors")]
		public List<Index> Errors { get; set; }
	}
}
