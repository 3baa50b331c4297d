/*
 * Empty request for a single workout; it adds nothing to RequestMessage.
 */
using Brasalia.Core.Api;

namespace Member.Base.Api.Models.Workouts.Show
{
    public class Request : RequestMessage
    {
    }
}
