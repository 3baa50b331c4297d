namespace Member.Base.Pages.Club
{
    /// <summary>
    /// A view shown under the content providers grid when an app registers one.
    /// </summary>
    public interface IEscapeContentProvidersPageFooter
    {
    }
}
