using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize.Error;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Member.Base.Api.Models.Sessions.SignUp
{
	/// <summary>
	/// Response.
	/// </summary>
	public partial class Response : ResponseMessage
	{
		/// <summary>
		/// UserHash.
		/// </summary>
		public class UserHash
		{
			/// <summary>
			/// Errors.
			/// </summary>
			[JsonProperty(PropertyName = "errors")]
			public List<Index> Errors { get; set; }
		}

		/// <summary>
		/// User.
		/// </summary>
		[JsonProperty(PropertyName = "user")]
		public UserHash User { get; set; }
	}
}
