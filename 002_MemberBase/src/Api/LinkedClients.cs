/*
 * Keeps the list of linked clients and picks the one that belongs to the session's current user.
 * LoadSavedData reads the list from the local repository and then recomputes Current. Initialize
 * fetches the list from the server, including the user's own record, and writes it back to the
 * repository, but it does not touch Current.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using App.Platform.Ioc;
using App.Platform.Services.DatabaseService;
using Member.Base.Api.Controllers.Users;
using Member.Base.Api.Models.Clients.Linked;
using Member.Base.Api.Models.Serialize.Client;
using Member.Base.Services;

namespace Member.Base.Api
{
    public class LinkedClients
    {
        public Index Current { get; set; }
        public List<Index> All { get; private set; }

        public void LoadSavedData()
        {
            All = Resolver
                .Resolve<IRepository>()
                .GetAll<Index>(recurcive: true);

            UpdateLinkedClients();
        }

        public void UpdateLinkedClients()
        {
            // Null when no list is loaded, no user is signed in, or no client Id matches the
            // user's Id.
            Current = All?
                .FirstOrDefault(client => client.Id == Resolver
                    .Resolve<IRuntimeSettingsService>()
                    .Session
                    .CurrentUser?.Id);
        }

        public async Task Initialize()
        {
            var response
                = await new ClientsController()
                    .LinkedAsync(new Request {IncludeSelf = true});

            if (response.IsSuccessStatusCode)
            {
                // On a failed response All keeps its previous value, and that value is still saved
                // below.
                All = response.Clients ?? new List<Index>();
            }

            Resolver
                .Resolve<IRepository>()
                .SaveAll(All, true);
        }
    }
}
