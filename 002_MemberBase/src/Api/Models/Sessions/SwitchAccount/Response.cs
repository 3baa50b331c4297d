using Brasalia.Core.Api;
using Member.Base.Api.Models.Serialize.User;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Member.Base.Api.Models.Sessions.SwitchAccount
{
	/// <summary>
	/// Response.
	/// </summary>
	public partial class Response : ResponseMessage
	{
		/// <summary>
		/// User.
		/// </summary>
		[JsonProperty(PropertyName = "user")]
		public Serialize.User.Auth User { get; set; }

		/// <summary>
		/// Club.
		/// </summary>
		[JsonProperty(PropertyName = "club")]
		public Serialize.Club.Auth Club { get; set; }

		/// <summary>
		/// Identity.
		/// </summary>
		[JsonProperty(PropertyName = "identity")]
		public Serialize.Identity.Auth Identity { get; set; }

		/// <summary>
		/// Users.
		/// </summary>
		[JsonProperty(PropertyName = "users")]
		public List<Serialize.User.Auth> Users { get; set; }

		/// <summary>
		/// Exception.
		/// </summary>
		[JsonProperty(PropertyName = "exception")]
		public string Exception { get; set; }
	}
}
