/*
 * Empty base class that gives every request model one shared type.
 */
namespace Brasalia.Core.Api
{
    public class RequestMessage
    {
        public RequestMessage()
        {

        }
    }
}
