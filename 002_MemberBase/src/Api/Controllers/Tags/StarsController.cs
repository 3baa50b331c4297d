/*
 * Sets or clears a member's star through one POST endpoint. Each public method fixes the starrable
 * type for its kind of item and delegates to TouchAsync. TouchAsync wraps the id, type and flag in
 * a single Form and posts it.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Member.Base.Api.Models.Stars.Touch;
using Member.Base.Api.Models.Serialize.Star;

namespace Member.Base.Api.Controllers.Tags
{
    /// <summary>
    /// Sets or clears the member's star (favourite) on an item; star true sets it.
    /// </summary>
    public class StarsController : App.Platform.Api.Controller
    {
        public Task<Response> StarAnnouncement(long id, bool star)
        {
            return TouchAsync(id, Form.StarrableTypeEnum.Announcement, star);
        }

        public Task<Response> StarAnnouncementCategory(long id, bool star)
        {
            return TouchAsync(id, Form.StarrableTypeEnum.AnnouncementCategory, star);
        }

        public Task<Response> StarWorkout(long id, bool star)
        {
            return TouchAsync(id, Form.StarrableTypeEnum.Workout, star);
        }

        public Task<Response> StarWorkoutCategory(long id, bool star)
        {
            return TouchAsync(id, Form.StarrableTypeEnum.WorkoutCategory, star);
        }

        /// <summary>
        /// Every star change goes to the same touch path, and only StarrableType tells the server
        /// whether the id is an announcement, a workout or one of their categories, so the type
        /// must match the id's kind.
        /// </summary>
        private async Task<Response> TouchAsync(long id, Form.StarrableTypeEnum type, bool star)
        {
            var request = new Request
            {
                Star = new Form { StarrableId = id, StarrableType = type, Starred = star }
            };

            var path = "/api/unified/tags/stars/touch.json";
            var response = await ServiceClient.SendAsync<Request, Response>(path, HttpMethod.Post, request);

            return response;
        }
    }
}
