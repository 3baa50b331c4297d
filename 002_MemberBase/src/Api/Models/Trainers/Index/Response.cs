using System;
using System.Collections.Generic;
using Brasalia.Core.Api;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Trainers.Index
{
	/// <summary>
	/// Response.
	/// </summary>
	public partial class Response : ResponseMessage
	{
		/// <summary>
		/// Trainers.
		/// </summary>
		[JsonProperty(PropertyName = "trainers")]
		public List<Serialize.Trainer.Index> Trainers { get; set; }

		/// <summary>
		/// Count.
		/// </summary>
		[JsonProperty(PropertyName = "count")]
		public long Count { get; set; }
	}
}
