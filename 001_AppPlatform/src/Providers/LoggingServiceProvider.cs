/*
 * Fans each log entry out to the injected logging services and records the text they return. Each
 * public method builds a per-service call that prefixes the caller's file and member name. Log
 * runs that call for each matching service, echoes the result to debug output and appends it to a
 * buffer that GetLogsBackup reads and ClearLogs empties.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using App.Platform.Services.LoggingService;

namespace App.Platform.Providers
{
    /// <summary>
    /// Sends each entry to every logging service whose level it reaches and keeps what they
    /// write as the logs backup attached to crash reports.
    /// </summary>
    public class LoggingServiceProvider : ILoggingServiceProvider
    {
        private readonly IEnumerable<ILoggingService> _services;
        /// <summary>
        /// Grows until ClearLogs is called; every access locks on it, since StringBuilder is not
        /// thread-safe.
        /// </summary>
        private readonly StringBuilder _logs = new StringBuilder();

        public LoggingServiceProvider(IEnumerable<ILoggingService> services)
        {
            _services = services;
        }

        public void Debug(string message, Exception exception = null, string attachmentText = null,
            [CallerFilePath] string sourceFilePath = "", [CallerMemberName] string memberName = "")
        {
            Log(LoggingLevel.Debug, s => s.Log(Caller(sourceFilePath, memberName) + message, exception, attachmentText));
        }

        public void Debug(string path, string message, string attachmentText = null,
            [CallerFilePath] string sourceFilePath = "", [CallerMemberName] string memberName = "")
        {
            Log(LoggingLevel.Debug, s => s.Log(Caller(sourceFilePath, memberName) + path, message));
        }

        public void Error(string message, Exception exception, string attachmentText = null,
            [CallerFilePath] string sourceFilePath = "", [CallerMemberName] string memberName = "")
        {
            // With no attachment text, the backup is read inside the lambda once per service, so a
            // second service's attachment already holds the first service's text for this entry.
            Log(LoggingLevel.Error, s => s.Log(Caller(sourceFilePath, memberName) + message, exception, attachmentText ?? GetLogsBackup()));
        }

        public string GetLogsBackup()
        {
            lock (_logs)
            {
                return _logs.ToString();
            }
        }

        public void ClearLogs()
        {
            lock (_logs)
            {
                _logs.Clear();
            }
        }

        private static string Caller(string sourceFilePath, string memberName)
            => $"{Path.GetFileNameWithoutExtension(sourceFilePath)}.{memberName}: ";

        private void Log(LoggingLevel level, Func<ILoggingService, string> log)
        {
            // A service receives entries at or above its own Level, and the text from each
            // receiving service is kept, once per service.
            foreach (var service in _services.Where(s => s.Level <= level))
            {
                var text = log(service);
                System.Diagnostics.Debug.Write(text);
                lock (_logs)
                {
                    _logs.Append(text);
                }
            }
        }
    }
}
