/*
 * Exposes app settings as typed properties over the inherited preference store. Each property
 * reads with Get and a fallback default and writes with Save under a fixed string key, except
 * RememberMe, which uses the secure store. LogOut removes the secure remember_me entry and a fixed
 * list of plain keys, some of which have no property in this class. Keys missing from that list,
 * such as user_profile, stopwatch_countdown and rate_me_settings, stay stored after LogOut.
 */
using System;
using App.Platform.Services.PreferenceService;
using App.Platform.Ioc;
using Auth = Member.Base.Api.Models.Serialize.User.Auth;
using Club = Member.Base.Api.Models.Serialize.Club;
using Form = Member.Base.Api.Models.Serialize.Profile.Form;
using Member.Base.Models.Settings;

namespace Member.Base.Services
{
    [Provides(typeof(PreferencesService))]
    public class BasePreferencesService : PreferencesService
    {
        public void LogOut()
        {
            RemoveSecure("remember_me");
            Remove("user_locale");
            Remove("commitments_and_tutorials_shown");
            Remove("user_auth");
            Remove("club_auth");
            Remove("club_settings");
            Remove("product_types");
            Remove("app_settings");
            Remove("content_providers");
            Remove("service_colors");
            Remove("locations");
            Remove("linked_clients");
            Remove("workout_settings");
        }

        public RememberMe RememberMe
        {
            // GetSecure is asynchronous, and .Result blocks the calling thread until the secure
            // read finishes, so the getter can return a plain value.
            get => GetSecure<RememberMe>("remember_me").Result;

            set => SaveSecure("remember_me", value);
        }

        public bool StopwatchCountdown
        {
            get => Get("stopwatch_countdown", false);
            set => Save("stopwatch_countdown", value);
        }
            
        public RateMeSettings RateMeSettings
        {
            // When nothing is stored, each read builds a new RateMeSettings. Changes to that
            // object are not persisted until it is assigned back through the setter.
            get => Get("rate_me_settings", new RateMeSettings());
            set => Save("rate_me_settings", value);
        }

        public string UserLocale 
        {
            // The "null as string" cast fixes the generic type for Get. A missing key yields null,
            // for example after LogOut removes user_locale.
            get => Get("user_locale", null as string);
            set => Save("user_locale", value);
        }

        public bool CommitmentsAndTutorialsShown
        {
            get => Get("commitments_and_tutorials_shown", false);
            set => Save("commitments_and_tutorials_shown", value);
        }

        public Auth UserAuth
        {
            // Returns null once LogOut has removed user_auth, so callers can treat null as "not
            // signed in" data.
            get => Get("user_auth", null as Auth);
            set => Save("user_auth", value);
        }

        public Form UserProfile
        {
            get => Get("user_profile", null as Form);
            set => Save("user_profile", value);
        }

        public Club.Auth ClubAuth
        {
            get => Get("club_auth", null as Club.Auth);
            set => Save("club_auth", value);
        }

        public Club.Settings ClubSettings
        {
            get => Get("club_settings", null as Club.Settings);
            set => Save("club_settings", value);
        }

        public System.Collections.Generic.List<Api.Models.ContentProviderCategories.Index.Request.UnifiedFiltersHash.TypeEnum> ProductTypes
        {
            get => Get("product_types", null as System.Collections.Generic.List<Api.Models.ContentProviderCategories.Index.Request.UnifiedFiltersHash.TypeEnum>);
            set => Save("product_types", value);
        }

        public Api.Models.MobileApplications.Settings.Response AppSettings
        {
            get => Get("app_settings", null as Api.Models.MobileApplications.Settings.Response);
            set => Save("app_settings", value);
        }

        public Member.Base.Api.ContentProviders ContentProviders
        {
            get => Get("content_providers", null as Member.Base.Api.ContentProviders);
            set => Save("content_providers", value);
        }
    }
}
