// Stands in for Microsoft.AppCenter.Analytics's Analytics class: events go to standard error.
using System.Collections.Generic;

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            AppCenter.Write(typeof(Analytics), name + AppCenter.Format(properties));
        }
    }
}
