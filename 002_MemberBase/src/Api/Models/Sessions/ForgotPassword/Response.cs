using Brasalia.Core.Api;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Sessions.ForgotPassword
{
	/// <summary>
	/// Response.
	/// </summary>
	public partial class Response : ResponseMessage
	{

	}
}
