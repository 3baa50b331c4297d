// Stands in for Microsoft.AppCenter.Crashes's ErrorReport: the callers read none of its details.
namespace Microsoft.AppCenter.Crashes
{
    public class ErrorReport
    {
    }
}
