using Member.Base.Api.Models.Serialize.User;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Sessions.ChangePassword
{
	/// <summary>
	/// Request.
	/// </summary>
	public partial class Request : Brasalia.Core.Api.RequestMessage
	{
		/// <summary>
		/// User.
		/// </summary>
		[JsonProperty(PropertyName = "user")]
		public Password User { get; set; }
	}
}
