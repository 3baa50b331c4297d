using Newtonsoft.Json;

namespace Member.Base.Api.Models.Trainers.Show
{
	/// <summary>
	/// Request.
	/// </summary>
	public partial class Request : Brasalia.Core.Api.RequestMessage
	{
	}
}
