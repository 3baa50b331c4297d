/*
 * Records a named event, with optional string key-value data.
 */
using System.Collections.Generic;

namespace App.Platform.Services.AnalyticsService
{
    public interface IAnalyticsService
    {
        void TrackEvent(string name, IDictionary<string, string> data = null);
    }
}
