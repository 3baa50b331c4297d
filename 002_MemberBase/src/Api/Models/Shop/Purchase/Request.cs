using Member.Base.Api.Models.Serialize.Purchase;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Member.Base.Api.Models.Shop.Purchase
{
	/// <summary>
	/// Request.
	/// </summary>
	public partial class Request : Brasalia.Core.Api.RequestMessage
	{
		/// <summary>
		/// SuccessUrl.
		/// </summary>
		[JsonProperty(PropertyName = "success_url")]
		public string SuccessUrl { get; set; }

		/// <summary>
		/// FailureUrl.
		/// </summary>
		[JsonProperty(PropertyName = "failure_url")]
		public string FailureUrl { get; set; }

		/// <summary>
		/// TargetUserId.
		/// </summary>
		[JsonProperty(PropertyName = "target_user_id")]
		public long? TargetUserId { get; set; }

		/// <summary>
		/// LocationId.
		/// </summary>
		[JsonProperty(PropertyName = "location_id")]
		public long? LocationId { get; set; }

		/// <summary>
		/// Purchases.
		/// </summary>
		[JsonProperty(PropertyName = "purchases")]
		public List<Form> Purchases { get; set; }

		/// <summary>
		/// Promocode.
		/// </summary>
		[JsonProperty(PropertyName = "promocode")]
		public string Promocode { get; set; }
	}
}
