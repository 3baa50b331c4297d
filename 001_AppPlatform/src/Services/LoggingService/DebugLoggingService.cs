/*
 * Formats log entries as plain text for debugging and returns the text instead of writing it
 * anywhere.
 */
using System;
using App.Platform.Ioc;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using App.Platform.Providers;

namespace App.Platform.Services.LoggingService
{
    public class DebugLoggingService : ILoggingService
    {

        public LoggingLevel Level => LoggingLevel.Debug;

        public string Log(string message, Exception exception = null, string attachmentText = null)
        {
            // For message "Saved" with no exception and no attachment, the result is "\n[time]:
            // Saved:\n\n==========LOG_LINE==========".
            var log = $"{message}:\n";
            // Appends the exception's message and stack trace, if there is an exception.
            if (exception != null)
                log += exception.Message + "\n" + exception.StackTrace;
            if (!string.IsNullOrEmpty(attachmentText))
                log +=  "\nAttachment Text:: " + attachmentText;
            return $"\n[{DateTime.Now}]: {log}\n==========LOG_LINE==========";
        }

        public string Log(string path, string message)
        {
            // Joins the path and message on separate lines and ends with the same separator
            // marker.
            return path + "\n" + message + "\n==========LOG_LINE==========";
        }
    }
}
