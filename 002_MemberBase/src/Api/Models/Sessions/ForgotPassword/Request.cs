using Newtonsoft.Json;

namespace Member.Base.Api.Models.Sessions.ForgotPassword
{
	/// <summary>
	/// Request.
	/// </summary>
	public partial class Request : Brasalia.Core.Api.RequestMessage
	{
		/// <summary>
		/// UserHash.
		/// </summary>
		public class UserHash
		{
			/// <summary>
			/// Email.
			/// </summary>
			[JsonProperty(PropertyName = "email")]
			public string Email { get; set; }
		}

		/// <summary>
		/// User.
		/// </summary>
		[JsonProperty(PropertyName = "user")]
		public UserHash User { get; set; }
	}
}
