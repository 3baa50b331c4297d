using System.Collections.Generic;
using System.Net.Http;
using App.Platform.Extensions;
using App.Platform.Ioc;
using App.Platform.Providers;
using Member.Base.Api.Models.Stats.Create;
using static Member.Base.Api.Models.Stats.Create.Request.TickHash;

namespace Member.Base.Api.Controllers.Stats
{
    /// <summary>
    /// Usage statistics. Each Track method posts one tick and returns at once; the tick is sent in
    /// the background and a failure to send it is only logged by the service client.
    /// </summary>
    public class StatsController : App.Platform.Api.Controller
    {
        public static void TrackWorkoutEvent(OperationNameEnum operationName, long workoutId, int? exerciseOrder = null)
        {
            Track(FeatureNameEnum.Workouts, EnumExtension.ToEnumString(operationName), null, exerciseOrder,
                new DataItem { Id = workoutId, Type = DataItem.TypeEnum.Heritage_Workouts_Workout });
        }

        public static void TrackAnnouncementView(long announcementId)
        {
            Track(FeatureNameEnum.Announcements, EnumExtension.ToEnumString(OperationNameEnum.View), null, null,
                new DataItem { Id = announcementId, Type = DataItem.TypeEnum.Heritage_Media_Announcement });
        }

        public static void TrackAnnouncementPlay(long announcementId)
        {
            Track(FeatureNameEnum.Announcements, EnumExtension.ToEnumString(OperationNameEnum.Play), null, null,
                new DataItem { Id = announcementId, Type = DataItem.TypeEnum.Heritage_Media_Announcement });
        }

        /// <summary>
        /// Posts a "log_in" tick with status "success" or "failure"; the device details and the
        /// failure message go to the analytics provider with the event "LogIn".
        /// </summary>
        public static void TrackLogInEvent(bool loginSucceeded, Dictionary<string, string> extraProperties = null, string message = null)
        {
            var data = new Dictionary<string, string>(extraProperties ?? new Dictionary<string, string>());
            data["Succeeded"] = loginSucceeded.ToString();
            if (message != null)
            {
                data["Message"] = message;
            }
            Resolver.Resolve<IAnalyticsServiceProvider>().TrackEvent("LogIn", data);

            Track(FeatureNameEnum.Application, "log_in", loginSucceeded ? "success" : "failure", null);
        }

        public static void TrackAppOpen()
        {
            Track(FeatureNameEnum.Application, EnumExtension.ToEnumString(OperationNameEnum.Open), null, null);
        }

        /// <summary>
        /// Posts a "log_out" tick with status "system" or "user"; the diagnostic text goes to the
        /// analytics provider with the event "LogOut".
        /// </summary>
        public static void TrackLogoutEvent(bool systemLogout, string diagnosticText = null)
        {
            var data = new Dictionary<string, string> { ["SystemLogout"] = systemLogout.ToString() };
            if (diagnosticText != null)
            {
                data["Message"] = diagnosticText;
            }
            Resolver.Resolve<IAnalyticsServiceProvider>().TrackEvent("LogOut", data);

            Track(FeatureNameEnum.Application, "log_out", systemLogout ? "system" : "user", null);
        }

        private static void Track(FeatureNameEnum feature, string operation, string status, int? exerciseOrder, params DataItem[] dataItems)
        {
            var request = new Request
            {
                Tick = new Request.TickHash
                {
                    FeatureName = feature,
                    OperationName = operation,
                    Status = status,
                    ExerciseOrder = exerciseOrder,
                    DataItems = new List<DataItem>(dataItems)
                }
            };

            _ = new StatsController().ServiceClient.SendAsync<Request, Response>("/api/unified/stats/stats.json", HttpMethod.Post, request);
        }
    }
}
