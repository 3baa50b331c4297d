/*
 * Maps one service category from the API's JSON into flat properties. NameInMemberApp is a
 * separate field from Name, so the two can differ and each caller chooses which one to show.
 */
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.ServiceCategory
{
	public class Index
	{
		#region Public Properties

		[JsonProperty("id"               )] public long   Id              { get; set; }
		[JsonProperty("name"             )] public string Name            { get; set; }
		[JsonProperty("name_in_member_app")] public string NameInMemberApp { get; set; }
		[JsonProperty("description"      )] public string Description     { get; set; }
		[JsonProperty("logo_url"         )] public string LogoUrl         { get; set; }
		[JsonProperty("video_url"        )] public string VideoUrl        { get; set; }

		#endregion
	}
}
