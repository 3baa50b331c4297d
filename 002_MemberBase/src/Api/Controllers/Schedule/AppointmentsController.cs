/*
 * Wraps two calls to the appointments API: a GET for the free time slots and a POST that books
 * one. Each call sends its own request and response model pair and returns the reply unchanged.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Member.Base.Api.Controllers.Schedule
{
    /// <summary>
    /// Appointments with trainers: the free slots to choose from and booking one.
    /// </summary>
    public class AppointmentsController : App.Platform.Api.Controller
    {
        public async Task<Models.Appointments.Create.Response> CreateAsync(Models.Appointments.Create.Request request)
        {
            // An empty request stands in for null, so the POST always carries a body object.
            request = request ?? new Models.Appointments.Create.Request();

            var path = "/api/unified/schedule/appointments.json";
            var response = await ServiceClient.SendAsync<Models.Appointments.Create.Request, Models.Appointments.Create.Response>(path, HttpMethod.Post, request);

            return response;
        }

        public async Task<Models.Appointments.TimeSlots.Response> TimeSlotsAsync(Models.Appointments.TimeSlots.Request request)
        {
            request = request ?? new Models.Appointments.TimeSlots.Request();

            var path = "/api/unified/schedule/appointments/time_slots.json";
            // Unlike booking, this is a GET on the nested time_slots path, so it reads slots and
            // changes nothing.
            var response = await ServiceClient.SendAsync<Models.Appointments.TimeSlots.Request, Models.Appointments.TimeSlots.Response>(path, HttpMethod.Get, request);

            return response;
        }
    }
}
