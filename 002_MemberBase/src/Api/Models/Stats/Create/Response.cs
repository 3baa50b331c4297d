using Brasalia.Core.Api;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Stats.Create
{
	/// <summary>
	/// Response.
	/// </summary>
	public partial class Response : ResponseMessage
	{

	}
}
