// Stands in for the club back end's timetable: classes in a date range (the club's or my own
// bookings), one class, its room map, booking actions (join takes a place, a room spot and a
// credit or answers full / no credits / not open yet, wait joins the wait list, cancel and leave
// free the place, a late cancel keeps the credit, decline turns down an invitation), and personal
// training: free time slots of trainers and booking one as an appointment.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Act = Member.Base.Api.Models.Serialize.Occurrence.Action;
using ErrorType = Brasalia.Core.Api.Models.Serialize.Error.Index.TypeEnum;
using Location = Brasalia.Core.Api.Models.Serialize.Location.Index;
using M = Member.Base.Api.Models;
using S = Member.Base.Api.Models.Serialize;

namespace Server
{
    public static class ScheduleEndpoints
    {
        private const string Path = "/api/unified/schedule/occurrences";

        public static void Map(Api api)
        {
            var state = api.State;
            api.Get<M.Occurrences.Index.Request>(Path + ".json", c =>
            {
                var f = c.Body.UnifiedFilters ?? new M.Occurrences.Index.Request.UnifiedFiltersHash();
                var viewer = state.Client(c.Me, c.Body.ClientId ?? f.ClientId) ?? c.Me;
                var booker = f.ClientId == null ? null : state.Client(c.Me, f.ClientId) ?? new JObject { ["id"] = 0 };
                var since = Utc(state, f.Since);
                var till = f.Till == default ? DateTime.MaxValue : Utc(state, f.Till);
                var list = state.Rows("occurrences").Where(o =>
                {
                    var service = state.Row("services", (long)o["service_id"]);
                    return (DateTime)o["starts_at"] >= since && (DateTime)o["starts_at"] < till
                        && (booker == null || o["attendees"].Concat(o["waiting"]).Values<long>().Contains((long)booker["id"]))
                        && (f.LocationId == null || f.LocationId.Contains((long)o["location_id"]))
                        && (f.TrainerId == null || f.TrainerId.Contains((long)o["trainer_id"]))
                        && (f.ServiceId == null || f.ServiceId == (long)o["service_id"])
                        && (f.ServiceCategoryId == null || f.ServiceCategoryId.Contains((long)service["service_category_id"]))
                        && (f.ActivityCategoryId == null || f.ActivityCategoryId == (long)service["activity_category_id"])
                        && (f.Individual == null || f.Individual == (bool)o["individual"])
                        && (f.Starred != true || state.Starred(c.Me, "Service", (long)o["service_id"]));
                }).OrderBy(o => (DateTime)o["starts_at"]).ToList();
                return new M.Occurrences.Index.Response
                {
                    Occurrences = Api.Page(list, c.Body.Limit?.Start, c.Body.Limit?.Count).Select(o => (S.Occurrence.Index)Form(state, o, (long)viewer["id"])).ToList(),
                    Count = list.Count
                };
            });
            api.Get<M.Occurrences.Show.Request>(Path + "/{id:long}.json", c =>
            {
                var occurrence = state.Row("occurrences", c.Id);
                var viewer = state.Client(c.Me, c.Body.ClientId);
                return occurrence == null || viewer == null ? new Reply(404) : new M.Occurrences.Show.Response { Occurrence = Form(state, occurrence, (long)viewer["id"]) };
            });
            api.Get<M.Occurrences.RoomMap.Request>(Path + "/{id:long}/room_map.json", c => state.Row("occurrences", c.Id) is JObject occurrence
                ? new M.Occurrences.RoomMap.Response
                {
                    Occurrence = new S.Occurrence.RoomMap
                    {
                        Id = c.Id,
                        Spots = occurrence["spots"]?.Select(s => new S.Occurrence.RoomMap.Spot { Id = (long)s["id"], Name = (string)s["name"], Available = s["client_id"] == null }).ToList()
                    }
                }
                : new Reply(404));
            api.Post<M.Occurrences.Join.Request>(Path + "/{id:long}/{action}.json", c => Perform(state, c));

            api.Get<M.Appointments.TimeSlots.Request>("/api/unified/schedule/appointments/time_slots.json", c =>
            {
                var r = c.Body;
                var slots = new List<S.TimeSlot.Index>();
                var since = r.Since == default ? state.Today : ClubTime(state, r.Since);
                var till = r.Till == default || r.Till > since.AddDays(31) ? since.AddDays(7) : ClubTime(state, r.Till);
                foreach (var activity in state.Rows("trainer_activities").Where(a => (r.TrainerActivityId == null || r.TrainerActivityId == (long)a["id"])
                    && (r.ServiceId == null || r.ServiceId == (long)a["service_id"]) && (r.LocationId == null || r.LocationId == (long)a["location_id"])))
                {
                    var length = Length(state, activity);
                    for (var day = since.Date; day < till; day = day.AddDays(1))
                    {
                        // Slots lie within the asked period: a booking page asking for one start
                        // time gets the trainers free from then for the service's length.
                        var from = day + TimeSpan.Parse((string)activity["from"]);
                        for (var start = from < since ? since : from; start + length <= day + TimeSpan.Parse((string)activity["till"]) && start + length <= till; start += length)
                        {
                            var utc = Utc(state, start);
                            if (utc > state.Now && state.TrainerFree((long)activity["trainer_id"], utc, utc + length))
                            {
                                slots.Add(new S.TimeSlot.Index { Since = utc, Till = utc + length, TrainerActivity = Activity(state, activity) });
                            }
                        }
                    }
                }
                return new M.Appointments.TimeSlots.Response { TimeSlots = slots };
            });
            api.Post<M.Appointments.Create.Request>("/api/unified/schedule/appointments.json", c =>
            {
                var asked = c.Body.Appointment ?? new M.Appointments.Create.Request.AppointmentHash();
                var activity = state.Row("trainer_activities", asked.TrainerActivityId);
                var client = state.Client(c.Me, asked.ClientIds?.Count > 0 ? asked.ClientIds[0] : c.MyId);
                var start = Utc(state, asked.ReccurrenceAttributes?.StartsAt ?? default);
                var length = activity == null ? TimeSpan.Zero : Length(state, activity);
                var local = ClubTime(state, start);
                var error = activity == null ? Reply.Error("trainer_activity_id", ErrorType.Invalid)
                    : client == null ? Reply.Error("client_ids", ErrorType.Invalid)
                    : start <= state.Now || local.TimeOfDay < TimeSpan.Parse((string)activity["from"]) || (local + length).Date != local.Date
                        || (local + length).TimeOfDay > TimeSpan.Parse((string)activity["till"]) ? Reply.Error("since", ErrorType.WorkingHoursViolation)
                    : !state.TrainerFree((long)activity["trainer_id"], start, start + length) ? Reply.Error("since", ErrorType.SpareScheduleViolation)
                    : state.Credit((long)client["id"], (long)activity["service_id"]) == null ? Reply.Error("client_ids", Subscribed(state, (long)client["id"], (long)activity["service_id"]) ? ErrorType.SubscriptionLimit : ErrorType.NotEnoughCredits)
                    : null;
                var answer = new M.Appointments.Create.Response { Appointment = new M.Appointments.Create.Response.AppointmentHash { Errors = new List<Brasalia.Core.Api.Models.Serialize.Error.Index>() } };
                if (error != null)
                {
                    answer.Appointment.Errors.Add(error);
                    return new Reply(422, answer);
                }
                state.Book(state.AddOccurrence(activity, start, 1, true), (long)client["id"]);
                return answer;
            });
        }

        /// <summary>
        /// The class as the client sees it: their booking, their wait-list place and the one
        /// action they can take.
        /// </summary>
        public static S.Occurrence.Form Form(ClubState state, JObject occurrence, long clientId)
        {
            var service = state.Row("services", (long)occurrence["service_id"]);
            var location = (string)state.Row("locations", (long)occurrence["location_id"])["name"];
            var attendees = occurrence["attendees"].Values<long>().ToList();
            var place = occurrence["waiting"].Values<long>().ToList().IndexOf(clientId) + 1;
            var startsAt = (DateTime)occurrence["starts_at"];
            var joined = attendees.Contains(clientId);
            var requested = occurrence["requested"].Values<long>().Contains(clientId);
            var past = startsAt <= state.Now;
            var readOnly = past || (bool)occurrence["individual"];
            var late = startsAt - state.Now < TimeSpan.FromHours((double?)state.Data["settings"]["late_cancel_hours"] ?? 0);
            var opensIn = OpensIn(state, occurrence);
            var action = joined ? (late ? Act.LateCancel : Act.Cancel) : requested ? Act.Decline : place > 0 ? Act.Leave : attendees.Count < (long)occurrence["capacity"] ? Act.Join : Act.Wait;
            var closed = readOnly || (opensIn > 0 && (action == Act.Join || action == Act.Wait));
            return new S.Occurrence.Form
            {
                Id = (long)occurrence["id"], OccursAt = startsAt, Duration = (DateTime)occurrence["ends_at"] - startsAt,
                ServiceId = (long)service["id"], ServiceCategoryId = (long)service["service_category_id"], ServiceTitle = (string)service["service_title"],
                ServiceDescription = (string)service["declaration"], ServiceLogoUrl = (string)service["logo_url"],
                ServiceGroupSize = (long)occurrence["capacity"], AttendedClientsCount = attendees.Count, ShowFreeSpaces = true,
                LocationName = location, SubLocationName = location, TrainerName = (string)state.Row("trainers", (long)occurrence["trainer_id"])["name"],
                IsJoined = joined, IsRequested = requested, IsWaiting = place > 0, PositionOnWaitingList = place, IsPast = past, IsReadonly = readOnly,
                WithRoomMap = occurrence["spots"] != null, RestrictToBookInAdvanceTimeInHours = (long?)occurrence["book_in_advance_hours"],
                SecondsUntilBookingOpen = opensIn > 0 ? opensIn : (int?)null,
                Actions = closed ? new List<Act>() : new List<Act> { action }, Warnings = new List<string>()
            };
        }

        private static object Perform(ClubState state, Call<M.Occurrences.Join.Request> c)
        {
            var occurrence = state.Row("occurrences", c.Id);
            var client = state.Client(c.Me, c.Body.ClientId);
            if (occurrence == null || client == null)
            {
                return new Reply(404);
            }
            var id = (long)client["id"];
            var attendees = (JArray)occurrence["attendees"];
            var waiting = (JArray)occurrence["waiting"];
            var joined = attendees.Values<long>().Contains(id);
            var waits = waiting.Values<long>().Contains(id);
            Action<S.Occurrence.Form> refuse = null;
            if ((DateTime)occurrence["starts_at"] <= state.Now)
            {
                refuse = f => f.ClassHasAlreadyStartedViolation = true;
            }
            else if (c.Action == "join" || c.Action == "precheck")
            {
                var spot = occurrence["spots"]?.FirstOrDefault(s => (long)s["id"] == c.Body.RoomMapSpotId);
                refuse = joined ? f => f.AlreadyBookedViolated = true
                    : OpensIn(state, occurrence) > 0 ? f => f.TimeFrameViolated = true
                    : attendees.Count >= (long)occurrence["capacity"] ? f => f.AttendeesCountViolated = true
                    : state.Credit(id, (long)occurrence["service_id"]) == null ? f => f.CreditsViolated = true
                    : c.Action == "join" && occurrence["spots"] != null && (spot == null || spot["client_id"] != null) ? f => f.SpotUnavailable = true
                    : null;
                if (refuse == null && c.Action == "join")
                {
                    state.Book(occurrence, id);
                    if (spot != null)
                    {
                        spot["client_id"] = id;
                    }
                }
            }
            else if (c.Action == "wait")
            {
                refuse = joined || waits ? f => f.AlreadyBookedViolated = true : null;
                if (refuse == null)
                {
                    waiting.Add(id);
                }
            }
            else if (c.Action == "cancel" || c.Action == "late_cancel" || c.Action == "leave" || c.Action == "decline")
            {
                var invited = occurrence["requested"].Values<long>().Contains(id);
                refuse = joined || waits || invited ? null : f => f.AlreadyCancelled = true;
                if (joined)
                {
                    state.Unbook(occurrence, id, c.Action != "late_cancel");
                }
                ClubState.Drop(waiting, id);
                ClubState.Drop(occurrence["requested"], id);
            }
            else
            {
                return new Reply(404);
            }
            var answer = new M.Occurrences.Join.Response { Occurrence = Form(state, occurrence, id) };
            refuse?.Invoke(answer.Occurrence);
            return refuse == null ? answer : new Reply(422, answer);
        }

        /// <summary>
        /// Seconds until booking opens, for a class that opens a number of hours before it starts.
        /// </summary>
        private static int OpensIn(ClubState state, JObject occurrence)
        {
            var hours = (long?)occurrence["book_in_advance_hours"];
            return hours == null ? 0 : (int)Math.Ceiling((((DateTime)occurrence["starts_at"]).AddHours(-hours.Value) - state.Now).TotalSeconds);
        }

        /// <summary>
        /// The client holds a subscription for the service (which has no booking left, as no
        /// package has a credit for it).
        /// </summary>
        private static bool Subscribed(ClubState state, long clientId, long serviceId)
        {
            return state.Rows("client_service_packages").Any(p => (long)p["client_id"] == clientId
                && state.Row("service_packages", (long)p["service_package_id"]) is JObject sold && (bool?)sold["subscribable"] == true && ClubState.Covers(sold, serviceId));
        }

        /// <summary>
        /// A time the app sends without a zone is the club's local time.
        /// </summary>
        private static DateTime Utc(ClubState state, DateTime time)
        {
            return time.Kind == DateTimeKind.Unspecified
                ? TimeZoneInfo.ConvertTimeToUtc(time, state.Zone)
                : time.ToUniversalTime();
        }

        /// <summary>
        /// The time on the club's clock.
        /// </summary>
        private static DateTime ClubTime(ClubState state, DateTime time) => TimeZoneInfo.ConvertTimeFromUtc(Utc(state, time), state.Zone);

        private static TimeSpan Length(ClubState state, JObject activity)
        {
            var service = state.Row("services", (long)activity["service_id"]);
            return new TimeSpan((int)service["duration_in_hours"], (int)service["duration_in_minutes"], 0);
        }

        public static S.TrainerActivity.Index Activity(ClubState state, JObject activity)
        {
            return new S.TrainerActivity.Index
            {
                Id = (long)activity["id"],
                Trainer = state.Row("trainers", (long)activity["trainer_id"]).As<S.Trainer.Index>(),
                Location = state.Row("locations", (long)activity["location_id"]).As<Location>(),
                Service = state.Row("services", (long)activity["service_id"]).As<S.Service.Index>()
            };
        }
    }
}
