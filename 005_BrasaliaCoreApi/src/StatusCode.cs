/*
 * Outcome of an API call; None is first and so the default value.
 */
namespace Brasalia.Core.Api
{
    public enum StatusCode
    {
        None,
        Completed,
        Failed,
        ServerError
    }
}
