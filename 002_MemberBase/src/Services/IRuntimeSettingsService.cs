/*
 * Exposes app-wide API data such as the session, tags, locations and app settings. Only
 * ContentProviders and AppSettings can be set, and the interface adds Reset and LoadSavedData.
 */
using Member.Base.Api;
using Member.Base.Api.Models.MobileApplications.Settings;

namespace Member.Base.Services
{
    public interface IRuntimeSettingsService
    {
        Api.Tags Tags { get; }
        Api.Session Session { get; }
        Api.Locations Locations { get; }
        Api.LinkedClients LinkedClients { get; }
        Api.ContentProviders ContentProviders { get; set; }
        Api.ServiceCategories ServiceCategories { get; }
        Api.Models.MobileApplications.Settings.Response AppSettings { get; set; }
        void Reset();
        void LoadSavedData();
    }
}
