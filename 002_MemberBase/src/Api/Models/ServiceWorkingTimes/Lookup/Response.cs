using System.Collections.Generic;
using Brasalia.Core.Api;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.ServiceWorkingTimes.Lookup
{
	/// <summary>
	/// Response.
	/// </summary>
	public partial class Response : ResponseMessage
	{
		/// <summary>
		/// ServiceWorkingTimes.
		/// </summary>
		[JsonProperty(PropertyName = "service_working_times")]
		public List<Serialize.ServiceWorkingTime.Lookup> ServiceWorkingTimes { get; set; }

		/// <summary>
		/// Count.
		/// </summary>
		[JsonProperty(PropertyName = "count")]
		public long Count { get; set; }
	}
}
