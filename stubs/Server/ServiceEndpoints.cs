// Stands in for the club back end's catalogue: services and their categories, trainers and what
// they offer where, the packages the club sells and the packages a member holds with their
// credits.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using M = Member.Base.Api.Models;
using S = Member.Base.Api.Models.Serialize;
using Status = Member.Base.Api.Models.ClientServicePackages.Index.Request.UnifiedFiltersHash.StatusEnum;

namespace Server
{
    public static class ServiceEndpoints
    {
        public static void Map(Api api)
        {
            var state = api.State;
            api.Get<M.ActivityCategories.Index.Request>("/api/unified/services/activity_categories.json", c => new M.ActivityCategories.Index.Response
            {
                ActivityCategories = state.Rows("activity_categories").Select(a => a.As<S.ActivityCategory.Index>()).ToList()
            });
            api.Get<M.ServiceCategories.Index.Request>("/api/unified/services/service_categories.json", c =>
            {
                var f = c.Body.UnifiedFilters ?? new M.ServiceCategories.Index.Request.UnifiedFiltersHash();
                var list = state.Rows("service_categories").Where(s => Api.Matches((string)s["name"], f.Name)
                    && (f.ShowInMemberApp == null || f.ShowInMemberApp == (bool)s["show_in_member_app"])).Select(s => s.As<S.ServiceCategory.Index>()).ToList();
                return new M.ServiceCategories.Index.Response { ServiceCategories = Api.Page(list, c.Body.Limit?.Start, c.Body.Limit?.Count), Count = list.Count };
            });
            api.Get<M.Services.Index.Request>("/api/unified/services/services.json", c =>
            {
                var f = c.Body.UnifiedFilters ?? new M.Services.Index.Request.UnifiedFiltersHash();
                var list = state.Rows("services").Where(s => (f.ActivityCategoryId == null || f.ActivityCategoryId == (long)s["activity_category_id"])
                    && (f.ServiceCategoryId == null || f.ServiceCategoryId == (long)s["service_category_id"])
                    && (f.TrainerId == null && f.LocationId == null || Offers(state).Any(o => (long)o["service_id"] == (long)s["id"]
                        && (f.TrainerId == null || f.TrainerId == (long)o["trainer_id"]) && (f.LocationId == null || f.LocationId == (long)o["location_id"])))
                    && Api.Matches((string)s["service_title"], f.Fulltext) && (f.Starred != true || state.Starred(c.Me, "Service", (long)s["id"])))
                    .OrderBy(s => c.Body.UnifiedSorting?.Name == true ? (string)s["service_title"] : null).Select(s => Service(state, c.Me, s)).ToList();
                return new M.Services.Index.Response { Services = Api.Page(list, c.Body.Limit?.Start, c.Body.Limit?.Count), Count = list.Count };
            });
            api.Get<M.TrainerActivities.Index.Request>("/api/unified/services/trainer_activities/mobile.json", c =>
            {
                var f = c.Body.UnifiedFilters ?? new M.TrainerActivities.Index.Request.UnifiedFiltersHash();
                var list = state.Rows("trainer_activities").Where(a => (f.TrainerId == null || f.TrainerId == (long)a["trainer_id"])
                    && (f.LocationId == null || f.LocationId == (long)a["location_id"]) && (f.ServiceId == null || f.ServiceId == (long)a["service_id"])
                    && (f.ServiceCategoryId == null || f.ServiceCategoryId == (long)state.Row("services", (long)a["service_id"])["service_category_id"])
                    && (f.Starred != true || state.Starred(c.Me, "Service", (long)a["service_id"])))
                    .Select(a => ScheduleEndpoints.Activity(state, a)).ToList();
                return new M.TrainerActivities.Index.Response { TrainerActivities = Api.Page(list, c.Body.Limit?.Start, c.Body.Limit?.Count), Count = list.Count };
            });

            api.Get<M.Trainers.Index.Request>("/api/unified/users/trainers.json", c =>
            {
                var f = c.Body.UnifiedFilters ?? new M.Trainers.Index.Request.UnifiedFiltersHash();
                var list = state.Rows("trainers").Where(t => Api.Matches((string)t["name"], f.Fulltext) && (f.Disabled == null || f.Disabled == ((bool?)t["disabled"] ?? false))
                    && Offers(state).Any(o => (long)o["trainer_id"] == (long)t["id"] && (f.LocationIds == null || f.LocationIds == (long)o["location_id"])
                        && (f.ServiceId == null || f.ServiceId == (long)o["service_id"])
                        && (f.ServiceCategoryId == null || f.ServiceCategoryId.Contains((long)state.Row("services", (long)o["service_id"])["service_category_id"]))
                        && (f.IndividualTrainers != true && f.TrainerActivityLocationIds == null || o["from"] != null
                            && (f.TrainerActivityLocationIds == null || f.TrainerActivityLocationIds == (long)o["location_id"]))))
                    .Select(t => t.As<S.Trainer.Index>()).ToList();
                return new M.Trainers.Index.Response { Trainers = Api.Page(list, c.Body.Limit?.Start, c.Body.Limit?.Count), Count = list.Count };
            });
            api.Get<M.Trainers.Show.Request>("/api/unified/users/trainers/{id:long}.json", c => state.Row("trainers", c.Id) is JObject trainer
                ? new M.Trainers.Show.Response { Trainer = trainer.As<S.Trainer.Show>() }
                : new Reply(404));

            api.Get<M.ServicePackages.Index.Request>("/api/unified/services/service_packages.json", c =>
            {
                var f = c.Body.UnifiedFilters ?? new M.ServicePackages.Index.Request.UnifiedFiltersHash();
                var occurrence = state.Row("occurrences", f.OccurrenceId);
                // The search finds packages by their name or by a service they cover.
                var list = state.Rows("service_packages").Where(p => (Api.Matches((string)p["name"], f.Fulltext)
                        || p["service_package_services"].Any(s => Api.Matches((string)s["service"]["service_title"], f.Fulltext)))
                    && (f.OccurrenceId == null || occurrence != null && ClubState.Covers(p, (long)occurrence["service_id"]))
                    && (f.CreditServiceIds == null || f.CreditServiceIds.Any(id => ClubState.Covers(p, id)))
                    && (f.ServiceCategoryId == null || state.Rows("services").Any(s => (long)s["service_category_id"] == f.ServiceCategoryId && ClubState.Covers(p, (long)s["id"])))
                    && (f.TrainerId == null || Offers(state).Any(o => (long)o["trainer_id"] == f.TrainerId && ClubState.Covers(p, (long)o["service_id"]))))
                    .Select(p =>
                    {
                        var package = p.As<S.ServicePackage.Index>();
                        package.Subscribed = state.Rows("client_service_packages").Any(h => (long)h["client_id"] == c.MyId && (long)h["service_package_id"] == package.Id && state.Active(h));
                        return package;
                    }).ToList();
                return new M.ServicePackages.Index.Response { ServicePackages = Api.Page(list, c.Body.Limit?.Start, c.Body.Limit?.Count), Count = list.Count };
            });
            api.Get<M.ServicePackages.Show.Request>("/api/unified/services/service_packages/{id:long}.json", c => state.Row("service_packages", c.Id) is JObject package
                ? new M.ServicePackages.Show.Response { ServicePackage = package.As<S.ServicePackage.Show>() }
                : new Reply(404));

            api.Get<M.ClientServicePackages.Index.Request>("/api/unified/services/client_service_packages.json", c =>
            {
                var f = c.Body.UnifiedFilters ?? new M.ClientServicePackages.Index.Request.UnifiedFiltersHash();
                var list = state.Rows("client_service_packages").Where(p => (long)p["client_id"] == c.MyId
                    && (f.Refunded == null || f.Refunded == (bool)p["refunded"])
                    && (f.Status == null || f.Status == (state.Active(p) ? Status.Active : (DateTime)p["expires_at"] <= state.Now ? Status.Archived : Status.Inactive)))
                    .Select(p => Held(state, p).As<S.ClientServicePackage.Index>()).ToList();
                return new M.ClientServicePackages.Index.Response { ClientServicePackages = Api.Page(list, c.Body.Limit?.Start, c.Body.Limit?.Count), Count = list.Count };
            });
            api.Get<M.ClientServicePackages.Show.Request>("/api/unified/services/client_service_packages/{id:long}.json", c =>
                state.Row("client_service_packages", c.Id) is JObject p && (long)p["client_id"] == c.MyId
                    ? new M.ClientServicePackages.Show.Response { ClientServicePackage = Held(state, p).As<S.ClientServicePackage.Show>() }
                    : new Reply(404));
        }

        /// <summary>
        /// Who teaches what where: the timetable's classes and the trainers' personal sessions
        /// (which carry working hours).
        /// </summary>
        private static IEnumerable<JObject> Offers(ClubState state) => state.Rows("classes").Concat(state.Rows("trainer_activities"));

        private static S.Service.Index Service(ClubState state, JObject me, JObject service)
        {
            var answer = service.As<S.Service.Index>();
            answer.Starred = state.Starred(me, "Service", answer.Id);
            return answer;
        }

        private static JObject Held(ClubState state, JObject package)
        {
            var answer = (JObject)package.DeepClone();
            answer["service_package"] = state.Row("service_packages", (long)package["service_package_id"]).DeepClone();
            return answer;
        }
    }
}
