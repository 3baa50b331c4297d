namespace Member.Base.Api.Models.Sessions.Auth
{
	/// <summary>
	/// Response: the same user, club, identity and users as a switch-account response, so a
	/// sign-in and an account switch are handled alike.
	/// </summary>
	public partial class Response : SwitchAccount.Response
	{
	}
}
