// Stands in for Microsoft.AppCenter's AppCenter class. There is no App Center here: started services write what they track to standard error.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        private static readonly HashSet<Type> _services = new HashSet<Type>();
        private static string _userId;

        public static void Start(string appSecret, params Type[] services)
        {
            lock (_services)
            {
                foreach (var service in services)
                {
                    // Crashes reports the app's unhandled exceptions once it is started.
                    if (_services.Add(service) && service == typeof(Crashes.Crashes))
                    {
                        AppDomain.CurrentDomain.UnhandledException += (sender, e) => Crashes.Crashes.ReportCrash(e.ExceptionObject as Exception);
                    }
                }
            }
        }

        public static void SetUserId(string userId)
        {
            _userId = userId;
        }

        /// <summary>
        /// Writes one tracked item to standard error when its service has been started, as the SDK
        /// drops what a service that was not started tracks.
        /// </summary>
        internal static void Write(Type service, string text)
        {
            lock (_services)
            {
                if (!_services.Contains(service))
                {
                    return;
                }
            }
            var user = string.IsNullOrEmpty(_userId) ? string.Empty : $" [user {_userId}]";
            Console.Error.WriteLine($"AppCenter {service.Name}{user}: {text}");
        }

        internal static string Format(IDictionary<string, string> properties)
        {
            return properties == null || properties.Count == 0
                ? string.Empty
                : " {" + string.Join(", ", properties.Select(p => $"{p.Key}={p.Value}")) + "}";
        }
    }
}
