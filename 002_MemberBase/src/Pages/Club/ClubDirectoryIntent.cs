namespace Member.Base.Pages.Club
{
    /// <summary>
    /// What the club directory shows: the clubs of the region picked on the regions page.
    /// </summary>
    public class ClubDirectoryIntent
    {
        public Api.Models.Serialize.Region.Index SelectedRegion { get; set; }
    }
}
