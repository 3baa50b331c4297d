/*
 * Sends each tracked event to every registered analytics service, starting one background task per
 * service so the caller does not wait for any of them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using App.Platform.Services.AnalyticsService;

namespace App.Platform.Providers
{
    public class AnalyticsServiceProvider : IAnalyticsServiceProvider
    {
        private readonly ILoggingServiceProvider _logger;
        private readonly IEnumerable<IAnalyticsService> _services;

        public AnalyticsServiceProvider(ILoggingServiceProvider logger, IEnumerable<IAnalyticsService> analytics)
        {
            _services = analytics;
            _logger = logger;
        }

        public void TrackEvent(string name, IDictionary<string, string> data = null)
        {
            try
            {
                // The tasks are never awaited, so this catch only sees errors raised while
                // enumerating the services or scheduling the tasks, not errors inside a service's
                // TrackEvent.
                foreach (var analyticsService in _services)
                    Task.Factory.StartNew(() => analyticsService.TrackEvent(name, data));
            }
            catch (Exception e)
            {
                _logger.Debug(e.Message, e);
            }
        }
    }
}
