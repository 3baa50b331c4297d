using System;
using System.Collections.Generic;
using Brasalia.Core.Api;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.TrainerActivities.Index
{
	/// <summary>
	/// Response.
	/// </summary>
	public partial class Response : ResponseMessage
	{
		/// <summary>
		/// TrainerActivities.
		/// </summary>
		[JsonProperty(PropertyName = "trainer_activities")]
		public List<Serialize.TrainerActivity.Index> TrainerActivities { get; set; }

		/// <summary>
		/// Count.
		/// </summary>
		[JsonProperty(PropertyName = "count")]
		public long Count { get; set; }
	}
}
