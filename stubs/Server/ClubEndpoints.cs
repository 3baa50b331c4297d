// Stands in for the rest of the club back end: the club's settings and app layout, locations and
// regions, content providers, countries, app versions, the gates (unlocking one needs an active
// package and is logged), door access logs, the feed, norm sets, benchmarks, usage statistics and
// the feedback members send to the club or a trainer.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using ErrorType = Brasalia.Core.Api.Models.Serialize.Error.Index.TypeEnum;
using Location = Brasalia.Core.Api.Models.Serialize.Location.Index;
using M = Member.Base.Api.Models;
using S = Member.Base.Api.Models.Serialize;

namespace Server
{
    public static class ClubEndpoints
    {
        public static void Map(Api api)
        {
            var state = api.State;
            api.Get<M.Clubs.Settings.Request>("/api/unified/clubs/clubs/settings.json", c => new M.Clubs.Settings.Response { Settings = state.Data["settings"].As<S.Club.Settings>() });
            api.Get<M.MobileApplications.Settings.Request>("/api/unified/clubs/mobile_applications/settings.json", c => state.Data["mobile_application"].As<M.MobileApplications.Settings.Response>());
            api.Get<M.Locations.Index.Request>("/api/unified/clubs/locations.json", c =>
            {
                var f = c.Body.UnifiedFilters ?? new M.Locations.Index.Request.UnifiedFiltersHash();
                var member = f.MembershipsClientId == null ? null : state.Client(c.Me, f.MembershipsClientId) ?? new JObject();
                var found = state.Rows("locations").Where(l => (f.ParentId == null || f.ParentId == (long?)l["parent_id"]) && (f.RegionId == null || f.RegionId == (long?)l["region_id"])
                    && (f.Hidden == null || f.Hidden == (bool)l["hidden"]) && Api.Matches((string)l["name"], f.Fulltext)
                    && (member == null || (long?)member["home_location_id"] == (long)l["id"]));
                var list = (c.Body.UnifiedSorting?.Name == true ? found.OrderBy(l => (string)l["name"]) : found).Select(l => l.As<Location>()).ToList();
                return new M.Locations.Index.Response { Locations = Api.Page(list, c.Body.Limit?.Start, c.Body.Limit?.Count), Count = list.Count };
            }, open: true);
            api.Get<M.Regions.Index.Request>("/api/unified/clubs/regions.json", c =>
            {
                var f = c.Body.UnifiedFilters ?? new M.Regions.Index.Request.UnifiedFiltersHash();
                var list = state.Rows("regions").Where(r => (f.Id == null || f.Id == (long)r["id"]) && (f.Disabled == null || f.Disabled == (bool)r["disabled"])
                    && Api.Matches((string)r["name"], f.Fulltext)).Select(r => r.As<S.Region.Index>()).ToList();
                return new M.Regions.Index.Response { Regions = Api.Page(list, c.Body.Limit?.Start, c.Body.Limit?.Count), Count = list.Count };
            });
            api.Get<M.ContentProviderClubs.Lookup.Request>("/api/unified/clubs/content_provider_clubs/lookup.json", c =>
            {
                var f = c.Body.UnifiedFilters ?? new M.ContentProviderClubs.Lookup.Request.UnifiedFiltersHash();
                var list = state.Rows("content_providers").Where(p => (f.Id == null || f.Id == (long)p["id"]) && Api.Matches((string)p["title"], f.Fulltext)
                    && (f.SubscribedOnContent == null || f.SubscribedOnContent == (bool)p["subscribed_on_content"])
                    && (f.SubscribedOnProducts == null || f.SubscribedOnProducts == (bool)p["subscribed_on_products"])).Select(p => p.As<S.Club.Lookup>()).ToList();
                return new M.ContentProviderClubs.Lookup.Response { Data = Api.Page(list, c.Body.Limit?.Start, c.Body.Limit?.Count), Count = list.Count };
            });
            api.Get<M.Countries.Index.Request>("/api/unified/lookups/countries.json", c => new M.Countries.Index.Response
            {
                Countries = state.Data["countries"].As<List<App.Platform.Api.Fields.Country>>()
            }, open: true);
            api.Get<M.Versions.Check.Request>("/api/unified/versions/check.json", c =>
            {
                var platform = JToken.FromObject(c.Body.Platform, Wire.Serializer).ToString();
                var version = state.Rows("versions").FirstOrDefault(v => (string)v["app"] == c.Body.App && (string)v["platform"] == platform);
                return version == null ? new Reply(404) : version.As<M.Versions.Check.Response>();
            }, open: true);

            api.Post<M.Feedbacks.Create.Request>("/api/unified/feedbacks.json", c =>
            {
                var sent = c.Body.Feedback ?? new S.Feedback.Form();
                if (string.IsNullOrWhiteSpace(sent.Text) || sent.TrainerId != null && state.Row("trainers", sent.TrainerId) == null)
                {
                    return new Reply(422);
                }
                var feedback = sent.Json();
                feedback["user_id"] = c.MyId;
                feedback["created_at"] = state.Now;
                return new M.Feedbacks.Create.Response { Feedback = state.Add("feedbacks", feedback).As<S.Feedback.Form>() };
            });

            api.Post<M.Gates.Unlock.Request>("/api/unified/gates/unlock.json", c =>
            {
                var gate = state.Rows("gates").FirstOrDefault(g => (string)g["system_no"] == c.Body.SystemNo);
                if (gate == null)
                {
                    return new Reply(404, new M.Gates.Unlock.Response { Code = "unknown_device", Text = "Unknown device " + c.Body.SystemNo });
                }
                if (!state.Rows("client_service_packages").Any(p => (long)p["client_id"] == c.MyId && state.Active(p)))
                {
                    return new Reply(403, new M.Gates.Unlock.Response { Code = "no_membership", Text = "No active membership" });
                }
                state.Add("door_access_logs", new JObject { ["user_id"] = c.MyId, ["system_no"] = gate["system_no"], ["at"] = state.Now });
                return new M.Gates.Unlock.Response { Code = "unlocked", Text = (string)gate["name"] + " unlocked" };
            });
            api.Get<M.DoorAccessLogs.Index.Request>("/api/unified/clubs/door_access_logs.json", c =>
            {
                var list = state.Mine("door_access_logs", c.MyId).Where(l => c.Body.UnifiedFilters?.Id == null || c.Body.UnifiedFilters.Id == (long)l["id"])
                    .OrderByDescending(l => (DateTime)l["at"]).Select(l => l.As<S.DoorAccessLog.Index>()).ToList();
                return new M.DoorAccessLogs.Index.Response { Data = Api.Page(list, c.Body.Limit?.Start, c.Body.Limit?.Count), Count = list.Count };
            });
            api.Get<M.FeedItems.Index.Request>("/api/unified/feed/items.json", c =>
            {
                var list = state.Rows("feed_items").Where(i => c.Body.UnifiedFilters?.Id == null || c.Body.UnifiedFilters.Id == (long)i["id"])
                    .OrderByDescending(i => (DateTime)i["at"]).Select(i => i.As<S.FeedItem.Index>()).ToList();
                return new M.FeedItems.Index.Response { Data = Api.Page(list, c.Body.Limit?.Start, c.Body.Limit?.Count), Count = list.Count };
            });

            api.Get<M.NormSets.Index.Request>("/api/unified/norms/sets.json", c =>
            {
                var f = c.Body.UnifiedFilters ?? new M.NormSets.Index.Request.UnifiedFiltersHash();
                var list = state.Rows("norm_sets").Where(n => Api.Matches((string)n["name"], f.Fulltext) && (f.Disabled == null || f.Disabled == (bool)n["disabled"]))
                    .Select(n => n.As<S.NormSet.Index>()).ToList();
                return new M.NormSets.Index.Response { NormSets = Api.Page(list, c.Body.Limit?.Start, c.Body.Limit?.Count), Count = list.Count };
            });
            api.Get<M.NormSets.Show.Request>("/api/unified/norms/sets/{id:long}.json", c => state.Row("norm_sets", c.Id) is JObject set
                ? new M.NormSets.Show.Response { NormSet = set.As<S.NormSet.Show>() }
                : new Reply(404));
            api.Get<M.Benchmarks.Index.Request>("/api/unified/benchmarks/benchmarks.json", c =>
            {
                var f = c.Body.UnifiedFilters ?? new M.Benchmarks.Index.Request.UnifiedFiltersHash();
                var user = state.Client(c.Me, f.UserId == 0 ? (long?)null : f.UserId);
                if (user == null)
                {
                    return new Reply(403);
                }
                var list = state.Mine("benchmarks", (long)user["id"]).Where(b => (f.Since == null || (DateTime)b["date"] >= f.Since.Value.ToUniversalTime())
                    && (f.Till == null || (DateTime)b["date"] < f.Till.Value.ToUniversalTime()) && (f.Disabled == null || f.Disabled == (bool)b["disabled"]))
                    .OrderByDescending(b => (DateTime)b["date"]).Select(Benchmark).ToList();
                return new M.Benchmarks.Index.Response { Benchmarks = Api.Page(list, c.Body.Limit?.Start, c.Body.Limit?.Count) };
            });
            api.Post<M.Benchmarks.Create.Request>("/api/unified/benchmarks/benchmarks.json", c =>
            {
                var asked = c.Body.Benchmark ?? new M.Benchmarks.Update.Request.BenchmarkHash();
                var error = Check(state, c.Me, asked);
                if (error == null)
                {
                    state.Add("benchmarks", asked.Json());
                }
                var answer = new M.Benchmarks.Create.Response { Benchmark = new M.Benchmarks.Update.Response.BenchmarkHash { Errors = error == null ? new() : new() { error } } };
                return error == null ? answer : new Reply(422, answer);
            });
            api.Put<M.Benchmarks.Update.Request>("/api/unified/benchmarks/benchmarks/{id:long}.json", c =>
            {
                var benchmark = state.Row("benchmarks", c.Id);
                if (benchmark == null || state.Client(c.Me, (long)benchmark["user_id"]) == null)
                {
                    return new Reply(404);
                }
                var asked = c.Body.Benchmark ?? new M.Benchmarks.Update.Request.BenchmarkHash();
                asked.UserId = (long)benchmark["user_id"];
                var error = Check(state, c.Me, asked);
                if (error == null)
                {
                    benchmark.Merge(asked.Json(), new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
                }
                var answer = new M.Benchmarks.Update.Response { Benchmark = new M.Benchmarks.Update.Response.BenchmarkHash { Errors = error == null ? new() : new() { error } } };
                return error == null ? answer : new Reply(422, answer);
            });

            api.Post<M.Stats.Create.Request>("/api/unified/stats/stats.json", c =>
            {
                var tick = (c.Body.Tick ?? new M.Stats.Create.Request.TickHash()).Json();
                tick["user_id"] = c.Me?["id"];
                tick["at"] = state.Now;
                state.Add("stats", tick);
                return new M.Stats.Create.Response();
            }, open: true);
        }

        /// <summary>
        /// A benchmark must be the member's or a linked client's, on a norm set in use, and is
        /// stored with the member as its user when none is given.
        /// </summary>
        private static Brasalia.Core.Api.Models.Serialize.Error.Index Check(ClubState state, JObject me, M.Benchmarks.Update.Request.BenchmarkHash asked)
        {
            var user = state.Client(me, asked.UserId == 0 ? (long?)null : asked.UserId);
            asked.UserId = (long?)user?["id"] ?? 0;
            return user == null ? Reply.Error("user_id", ErrorType.Invalid)
                : state.Row("norm_sets", asked.SetId) is JObject set && !(bool)set["disabled"] ? null
                : Reply.Error("set_id", ErrorType.Invalid);
        }

        private static S.Benchmark.Index Benchmark(JObject row)
        {
            var answer = (JObject)row.DeepClone();
            answer["norm_set"] = new JObject { ["id"] = row["set_id"] };
            return answer.As<S.Benchmark.Index>();
        }
    }
}
