using System.Collections.Generic;
using Brasalia.Core.Api;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Transactions.Money
{
	/// <summary>
	/// Response.
	/// </summary>
	public partial class Response : ResponseMessage
	{
		/// <summary>
		/// Data.
		/// </summary>
		[JsonProperty(PropertyName = "data")]
		public List<Serialize.PaymentTransaction.Money> Data { get; set; }

		/// <summary>
		/// Count.
		/// </summary>
		[JsonProperty(PropertyName = "count")]
		public long Count { get; set; }
	}
}
