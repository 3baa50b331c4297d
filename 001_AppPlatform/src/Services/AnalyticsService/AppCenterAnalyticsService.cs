/*
 * Passes an event name and its optional string properties straight to App Center Analytics, with
 * no filtering and no error handling.
 */
using System.Collections.Generic;
using Microsoft.AppCenter.Analytics;

namespace App.Platform.Services.AnalyticsService
{
    public class AppCenterAnalyticsService : IAnalyticsService
    {
        public void TrackEvent(string name, IDictionary<string, string> data = null)
        {
            Analytics.TrackEvent(name, data);
        }
    }
}
