using Newtonsoft.Json;

namespace Member.Base.Api.Models.SettingSets.Edit
{
	/// <summary>
	/// Request.
	/// </summary>
	public partial class Request : Brasalia.Core.Api.RequestMessage
	{

	}
}
