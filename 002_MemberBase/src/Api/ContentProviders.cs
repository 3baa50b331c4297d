/*
 * Keeps the club lookup list returned by LookupAsync when it is called with a null request.
 * Initialize must run before All is read, and a null Data payload gives an empty list instead of
 * null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Member.Base.Api.Controllers.Clubs;
using Member.Base.Api.Models.ContentProviderClubs.Lookup;
using Member.Base.Api.Models.Serialize.Club;

namespace Member.Base.Api
{
    public class ContentProviders
    {
        public List<Lookup> All { get; set; }

        public async Task Initialize()
        {
            var response = await new ContentProviderClubsController().LookupAsync(null);
            All = response.Data ?? new List<Lookup>();
        }
    }
}
