namespace Member.Base.Pages.Announcement
{
    /// <summary>
    /// A view shown at the bottom of an announcement category page when an app registers one.
    /// </summary>
    public interface IEscapeAnnouncementCategoryPageFooter
    {
    }
}
