using Brasalia.Core.Api;
using Member.Base.Api.Models.Serialize.User;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Sessions.ChangePassword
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
		public Password User { get; set; }
	}
}
