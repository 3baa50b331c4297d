// Stands in for the club back end's content: announcement categories and announcements with their
// tags, workout categories and workouts with their exercises (private ones only for their owner),
// tags, the member's stars on any of them, the member's diary, and the files their links point at
// (documents, sound cues, images) from the seed.
using System;
using System.Collections.Generic;
using System.Linq;
using Brasalia.Core.Api;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;
using Diaries = Brasalia.Core.Api.Models.Diaries;
using Diary = Brasalia.Core.Api.Models.Serialize.Diary.Index;
using ErrorType = Brasalia.Core.Api.Models.Serialize.Error.Index.TypeEnum;
using M = Member.Base.Api.Models;
using S = Member.Base.Api.Models.Serialize;
using Starrable = Member.Base.Api.Models.Serialize.Star.Form.StarrableTypeEnum;
using TagEntityType = Member.Base.Api.Models.Tags.Index.TagEntityType;

namespace Server
{
    public static class MediaEndpoints
    {
        private static readonly Dictionary<Starrable, string> Tables = new Dictionary<Starrable, string>
        {
            [Starrable.Workout] = "workouts", [Starrable.Announcement] = "announcements", [Starrable.Service] = "services",
            [Starrable.AnnouncementCategory] = "announcement_categories", [Starrable.WorkoutCategory] = "workout_categories"
        };

        public static void Map(Api api)
        {
            var state = api.State;
            api.Get<M.AnnouncementCategories.Index.Request>("/api/unified/media/announcement_categories.json", c =>
            {
                var f = c.Body.UnifiedFilters ?? new M.AnnouncementCategories.Index.Request.UnifiedFiltersHash();
                return new M.AnnouncementCategories.Index.Response
                {
                    AnnouncementCategories = state.Rows("announcement_categories").Where(a => Api.Matches((string)a["title"], f.Fulltext)
                        && (f.ClubId == null || f.ClubId == (long)a["club_id"]) && (f.Disabled == null || f.Disabled == ((bool?)a["disabled"] ?? false))
                        && (f.IsOverallCategory == null || f.IsOverallCategory == ((bool?)a["is_overall_category"] ?? false))
                        && (f.Starred != true || state.Starred(c.Me, "AnnouncementCategory", (long)a["id"])))
                        .OrderBy(a => (long)a["priority"]).Select(a => Tagged(state, c, a, "AnnouncementCategory").As<S.AnnouncementCategory.Index>()).ToList()
                };
            });
            api.Get<M.Announcements.Index.Request>("/api/unified/media/announcements.json", c =>
            {
                var f = c.Body.UnifiedFilters ?? new M.Announcements.Index.Request.UnifiedFiltersHash();
                return new M.Announcements.Index.Response
                {
                    Announcements = state.Rows("announcements").Where(a => Api.Any(f.CategoryIds, (long)a["category_id"]) && Api.Any(f.TagIds, a["tag_ids"].Values<long>().ToArray())
                        && (Api.Matches((string)a["name"], f.Fulltext) || Api.Matches((string)a["description"], f.Fulltext))
                        && (f.Kind == null || f.Kind == a.As<S.Announcement.Index>().Kind) && (f.Starred != true || state.Starred(c.Me, "Announcement", (long)a["id"])))
                        .OrderByDescending(a => (DateTime)a["timestamp"]).Select(a => Tagged(state, c, a, "Announcement").As<S.Announcement.Index>()).ToList()
                };
            });
            api.Get<M.Announcements.Show.Request>("/api/unified/media/announcements/{id:long}.json", c => state.Row("announcements", c.Id) is JObject a
                ? new M.Announcements.Show.Response { Announcement = Tagged(state, c, a, "Announcement").As<S.Announcement.Show>() }
                : new Reply(404));

            api.Get<M.WorkoutCategories.Index.Request>("/api/unified/media/workout_categories.json", c =>
            {
                var f = c.Body.UnifiedFilters ?? new M.WorkoutCategories.Index.Request.UnifiedFiltersHash();
                var list = state.Rows("workout_categories").Where(w => (string.IsNullOrEmpty(f.Id) || f.Id.Split(',').Contains((string)w["id"]))
                    && Api.Matches((string)w["name"], f.Fulltext) && (f.Hidden == null || f.Hidden == (bool)w["hidden"])
                    && (f.Starred != true || state.Starred(c.Me, "WorkoutCategory", (long)w["id"])))
                    .Select(w => Tagged(state, c, w, "WorkoutCategory").As<S.WorkoutCategory.Index>()).ToList();
                return new M.WorkoutCategories.Index.Response { Data = Api.Page(list, c.Body.Limit?.Start, c.Body.Limit?.Count), Count = list.Count };
            });
            api.Get<M.Workouts.Index.Request>("/api/unified/media/workouts.json", c =>
            {
                var f = c.Body.UnifiedFilters ?? new M.Workouts.Index.Request.UnifiedFiltersHash();
                var found = Visible(state, c.MyId).Where(w => Api.Any(f.CategoryIds, (long)w["category_id"]) && Api.Any(f.TagIds, w["tag_ids"].Values<long>().ToArray())
                    && Api.Matches((string)w["title"], f.Fulltext) && (f.My != true || (long?)w["owner_id"] == c.MyId)
                    && (f.Disabled == null || f.Disabled == ((bool?)w["disabled"] ?? false)) && (f.Starred != true || state.Starred(c.Me, "Workout", (long)w["id"])));
                var list = (c.Body.UnifiedSorting?.Title == true ? found.OrderBy(w => (string)w["title"]) : found.OrderByDescending(w => (long)w["id"]))
                    .Select(w => Tagged(state, c, w, "Workout").As<S.Workout.Index>()).ToList();
                return new M.Workouts.Index.Response { Workouts = Api.Page(list, c.Body.Limit?.Start, c.Body.Limit?.Count), Count = list.Count };
            });
            api.Get<M.Workouts.Show.Request>("/api/unified/media/workouts/{id:long}.json", c => Visible(state, c.MyId).FirstOrDefault(w => (long)w["id"] == c.Id) is JObject w
                ? new M.Workouts.Show.Response { Workout = Tagged(state, c, w, "Workout").As<S.Workout.Show>() }
                : new Reply(404));

            api.Get<M.Tags.Index.Request>("/api/unified/tags/tags.json", c => Tags(state, c.Body, false));
            api.Get<M.Tags.Index.Request>("/api/unified/tags/tags/mobile.json", c => Tags(state, c.Body, true));
            api.Post<M.Stars.Touch.Request>("/api/unified/tags/stars/touch.json", c =>
            {
                var star = c.Body.Star;
                if (star == null || !Tables.TryGetValue(star.StarrableType, out var table) || state.Row(table, star.StarrableId) == null)
                {
                    return new Reply(404);
                }
                var type = star.StarrableType.ToString();
                state.Rows("stars").FirstOrDefault(s => (long)s["user_id"] == c.MyId && (string)s["type"] == type && (long)s["starrable_id"] == star.StarrableId)?.Remove();
                if (star.Starred)
                {
                    state.Add("stars", new JObject { ["user_id"] = c.MyId, ["type"] = type, ["starrable_id"] = star.StarrableId });
                }
                return new M.Stars.Touch.Response { Star = star };
            });

            api.App.MapGet("/media/{name}", (string name) => state.Rows("files").FirstOrDefault(f => (string)f["name"] == name) is JObject file
                ? Results.Bytes(Convert.FromBase64String((string)file["base64"]), (string)file["content_type"])
                : Results.NotFound());

            api.Get<Diaries.Index.Request>("/api/unified/media/diaries.json", c =>
            {
                var f = c.Body.UnifiedFilters ?? new Diaries.Index.UnifiedFiltersHash();
                var list = state.Mine("diaries", c.MyId).Where(d => (bool)d["deleted"] == (f.Deleted ?? false) && (f.Category == null || f.Category == (string)d["category"])
                    && (f.ExerciseId == null || f.ExerciseId == (long?)d["exercise_id"]) && (f.WorkoutId == null || f.WorkoutId == (long?)d["workout_id"]))
                    .OrderByDescending(d => (DateTime)d["created_at"]).Select(d => d.As<Diary>()).ToList();
                return new Diaries.Index.Response { Diaries = list, Count = list.Count };
            });
            api.Post<Diaries.Show.Request>("/api/unified/media/diaries.json", c =>
            {
                var diary = c.Body.Diary;
                var exercise = diary?.ExcerciseDiaryAttributes;
                if (diary == null || string.IsNullOrWhiteSpace(diary.Description) && exercise?.ExcerciseId == null)
                {
                    return new Reply(422, new Diaries.Show.Response { Errors = new[] { Reply.Error("description", ErrorType.Presence) } });
                }
                state.Add("diaries", new JObject
                {
                    ["user_id"] = c.MyId, ["category"] = JToken.FromObject(diary.Category, Wire.Serializer), ["description"] = diary.Description,
                    ["deleted"] = diary.Deleted ?? false, ["created_at"] = state.Now, ["exercise_id"] = exercise?.ExcerciseId, ["workout_id"] = exercise?.WorkoutId,
                    ["exercise_sets"] = Number(exercise?.Sets), ["exercise_reps"] = Number(exercise?.Reps), ["exercise_weight"] = Number(exercise?.Weight)
                });
                return new Diaries.Show.Response();
            });
            api.Delete("/api/unified/media/diaries/{id:long}.json", c =>
            {
                var diary = state.Mine("diaries", c.MyId).FirstOrDefault(d => (long)d["id"] == c.Id && !(bool)d["deleted"]);
                if (diary == null)
                {
                    return new Reply(404);
                }
                diary["deleted"] = true;
                return new ResponseMessage();
            });
        }

        private static long? Number(string text) => long.TryParse(text, out var number) ? number : (long?)null;

        private static IEnumerable<JObject> Visible(ClubState state, long memberId)
        {
            return state.Rows("workouts").Where(w => (string)w["visibility"] != "private" || (long?)w["owner_id"] == memberId);
        }

        private static JObject Tag(ClubState state, long id)
        {
            var tag = (JObject)state.Row("tags", id).DeepClone();
            tag["tag_category"] = state.Row("tag_categories", (long)tag["tag_category_id"]).DeepClone();
            return tag;
        }

        /// <summary>
        /// The row with its tags in full and whether the member starred it; links to the files
        /// served here (/media/...) point at the host the call was sent to.
        /// </summary>
        private static JObject Tagged<T>(ClubState state, Call<T> call, JObject row, string starType)
        {
            var answer = (JObject)row.DeepClone();
            answer["tags"] = new JArray((row["tag_ids"] ?? new JArray()).Values<long>().Select(id => Tag(state, id)));
            answer["starred"] = state.Starred(call.Me, starType, (long)row["id"]);
            foreach (var link in answer.Descendants().OfType<JValue>().Where(v => v.Type == JTokenType.String && ((string)v).StartsWith("/media/")))
            {
                link.Value = $"http://{call.Host}{link}";
            }
            return answer;
        }

        private static M.Tags.Index.Response Tags(ClubState state, M.Tags.Index.Request request, bool mobile)
        {
            var f = request.UnifiedFilters ?? new M.Tags.Index.Request.UnifiedFiltersHash();
            var used = state.Rows("announcement_categories").Where(a => (long)a["id"] == f.AnnouncementCategoryId).SelectMany(a => a["tag_ids"].Values<long>())
                .Concat(state.Rows("announcements").Where(a => (long)a["category_id"] == f.AnnouncementCategoryId).SelectMany(a => a["tag_ids"].Values<long>())).ToList();
            var found = state.Rows("tags").Select(t => Tag(state, (long)t["id"])).Where(t => (!mobile || (bool)t["mobile"])
                && (f.AnnouncementCategoryId == null || used.Contains((long)t["id"]))
                && (f.EntityType == null || t["tag_category"]["tag_category_entities"].As<List<TagEntityType>>().Contains(f.EntityType.Value))
                && (f.TagCategories == null || f.TagCategories.Length == 0 || f.TagCategories.Any(n => n == (string)t["tag_category_id"]
                    || t["tag_category"]["translations"].Children<JProperty>().Any(p => string.Equals((string)p.Value["name"], n, StringComparison.OrdinalIgnoreCase)))));
            var list = (request.UnifiedSorting?.Name == true ? found.OrderBy(t => (string)t["name"]) : found.OrderBy(t => (long)t["id"])).Select(t => t.As<S.Tag.Index>()).ToList();
            return new M.Tags.Index.Response { Tags = Api.Page(list, request.Limit?.Start, request.Limit?.Count), Count = list.Count };
        }
    }
}
