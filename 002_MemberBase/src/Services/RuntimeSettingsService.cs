/*
 * Holds in-memory runtime state: app settings, the session, tags, service categories, content
 * providers, linked clients and locations. The constructor calls Reset, so all of these start as
 * fresh non-null instances. LoadSavedData fills only LinkedClients and Locations from storage.
 */
using Member.Base.Api;
using Member.Base.Api.Models.MobileApplications.Settings;

namespace Member.Base.Services
{
    public class RuntimeSettingsService : IRuntimeSettingsService
    {
		public Response AppSettings { get; set; }

        public LinkedClients LinkedClients { get; private set; }

		public Locations Locations { get; private set; }

        public ContentProviders ContentProviders { get; set; }

        public Member.Base.Api.Session Session { get; private set; }

		public Member.Base.Api.Tags Tags { get; private set; }

		public Member.Base.Api.ServiceCategories ServiceCategories { get; private set; }

        public RuntimeSettingsService()
        {
            Reset();
        }

        public void Reset()
        {
            AppSettings = new Response();
            Session = new Api.Session();

            Tags = new Api.Tags();
            ServiceCategories = new Api.ServiceCategories();

            ContentProviders = new ContentProviders();
			LinkedClients = new LinkedClients();
			Locations = new Locations();
		}

        /// <summary>
        /// Unlike Reset, this assigns the given value as is, so AppSettings can become null.
        /// </summary>
        public void Set(Response appSettings)
        {
            AppSettings = appSettings;
        }

        /// <summary>
        /// Reset replaces LinkedClients and Locations with new instances, so call this again after
        /// Reset to reload their stored data.
        /// </summary>
        public void LoadSavedData()
        {
            LinkedClients.LoadSavedData();
            Locations.LoadSavedData();
        }
    }
}
