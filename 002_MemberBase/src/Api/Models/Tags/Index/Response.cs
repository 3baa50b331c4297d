using System;
using System.Collections.Generic;
using Brasalia.Core.Api;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Tags.Index
{
	/// <summary>
	/// Response.
	/// </summary>
	public partial class Response : ResponseMessage
	{
		/// <summary>
		/// Tags.
		/// </summary>
		[JsonProperty(PropertyName = "tags")]
		public List<Serialize.Tag.Index> Tags { get; set; }

		/// <summary>
		/// Count.
		/// </summary>
		[JsonProperty(PropertyName = "count")]
		public long Count { get; set; }
	}
}
