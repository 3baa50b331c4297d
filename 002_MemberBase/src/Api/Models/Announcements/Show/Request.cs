namespace Member.Base.Api.Models.Announcements.Show
{
    /// <summary>
    /// Carries no fields; the announcement is named by the id in the path.
    /// </summary>
    public class Request : Brasalia.Core.Api.RequestMessage
    {
    }
}
