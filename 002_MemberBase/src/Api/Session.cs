/*
 * Holds the signed-in session: the user, profile, club settings and club, plus the product types
 * to query. Setting CurrentClub also sets the shared Clock's time zone to the club's zone, or to
 * UTC when the club or its zone is null.
 */
using System;
using App.Platform.Ioc;
using App.Platform.Utils;
using Member.Base.Api.Models.ContentProviderCategories.Index;
using Member.Base.Api.Models.Serialize.Club;
using Member.Base.Api.Models.Serialize.Profile;
using Member.Base.Api.Models.Serialize.User;

namespace Member.Base.Api
{
    public class Session
    {
        public Models.Serialize.User.Auth CurrentUser { get; set; }
        public Settings CurrentClubSettings { get; set; }
        public Form CurrentUserProfile { get; set; }

        private Models.Serialize.Club.Auth _currentClub;
        public Models.Serialize.Club.Auth CurrentClub
        {
            get => _currentClub;
            set
            {
                _currentClub = value;
                // FindSystemTimeZoneById throws TimeZoneNotFoundException when the device does not
                // know the club's zone id.
                Resolver.Resolve<Clock>().TimeZone = TimeZoneInfo.FindSystemTimeZoneById(_currentClub?.TimeZone ?? TimeZoneInfo.Utc.Id);
            }
        }

        private Request.UnifiedFiltersHash.TypeEnum[] _productTypes;
        public Request.UnifiedFiltersHash.TypeEnum[] ProductTypes
        {
            get => _productTypes;
            // Assigning null stores the four default types instead, but the field stays null until
            // the setter has run once.
            set => _productTypes = value ?? new[]
            {
                Request.UnifiedFiltersHash.TypeEnum.Merchandise,
                Request.UnifiedFiltersHash.TypeEnum.Program,
                Request.UnifiedFiltersHash.TypeEnum.Video,
                Request.UnifiedFiltersHash.TypeEnum.Workout,
            };
        }
    }
}
