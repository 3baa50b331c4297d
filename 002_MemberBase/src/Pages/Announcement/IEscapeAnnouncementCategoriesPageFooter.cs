namespace Member.Base.Pages.Announcement
{
    /// <summary>
    /// A view shown under the announcement categories grid when an app registers one.
    /// </summary>
    public interface IEscapeAnnouncementCategoriesPageFooter
    {
    }
}
