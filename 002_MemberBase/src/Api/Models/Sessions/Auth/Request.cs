using Newtonsoft.Json;
using System.Collections.Generic;

namespace Member.Base.Api.Models.Sessions.Auth
{
	/// <summary>
	/// Request.
	/// </summary>
	public partial class Request : Brasalia.Core.Api.RequestMessage
	{
		/// <summary>
		/// DllHash.
		/// </summary>
		public class DllHash
		{
			/// <summary>
			/// Code.
			/// </summary>
			[JsonProperty(PropertyName = "code")]
			public string Code { get; set; }

			/// <summary>
			/// Token.
			/// </summary>
			[JsonProperty(PropertyName = "token")]
			public string Token { get; set; }

			/// <summary>
			/// RedirectUrl.
			/// </summary>
			[JsonProperty(PropertyName = "redirect_url")]
			public string RedirectUrl { get; set; }
		}

		/// <summary>
		/// WeltenexHash.
		/// </summary>
		public class WeltenexHash
		{
			/// <summary>
			/// Token.
			/// </summary>
			[JsonProperty(PropertyName = "token")]
			public string Token { get; set; }
		}

		/// <summary>
		/// BrasaliaToken.
		/// </summary>
		[JsonProperty(PropertyName = "brasalia_token")]
		public string BrasaliaToken { get; set; }

		/// <summary>
		/// ClubId.
		/// </summary>
		[JsonProperty(PropertyName = "club_id")]
		public long? ClubId { get; set; }

		/// <summary>
		/// Dll.
		/// </summary>
		[JsonProperty(PropertyName = "dll")]
		public DllHash Dll { get; set; }

		/// <summary>
		/// Weltenex.
		/// </summary>
		[JsonProperty(PropertyName = "weltenex")]
		public WeltenexHash Weltenex { get; set; }

		/// <summary>
		/// Email.
		/// </summary>
		[JsonProperty(PropertyName = "email")]
		public string Email { get; set; }

		/// <summary>
		/// Password.
		/// </summary>
		[JsonProperty(PropertyName = "password")]
		public string Password { get; set; }

		/// <summary>
		/// Roles.
		/// </summary>
		[JsonProperty(PropertyName = "roles")]
		public List<string> Roles { get; set; }
	}
}
