/*
 * Sends a named event to analytics, with optional string key-value data.
 */
using System.Collections.Generic;

namespace App.Platform.Providers
{
    public interface IAnalyticsServiceProvider
    {
        void TrackEvent(string name, IDictionary<string, string> data = null);
    }
}
