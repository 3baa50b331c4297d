using Member.Base.Api.Models.Serialize.User;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Sessions.SwitchAccount
{
	/// <summary>
	/// Request.
	/// </summary>
	public partial class Request : Brasalia.Core.Api.RequestMessage
	{
		/// <summary>
		/// UserId.
		/// </summary>
		[JsonProperty(PropertyName = "user_id")]
		public long UserId { get; set; }
	}
}
