/*
 * Reports errors to App Center Crashes, with the exception type as a property and the supplied
 * text as an attached file. The path-based overload does nothing.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using App.Platform.Providers;

namespace App.Platform.Services.LoggingService
{
    public class AppCenterLoggingService : ILoggingService
    {
        /// <summary>
        /// The Error level is reported to whoever picks logging services by level.
        /// </summary>
        public LoggingLevel Level => LoggingLevel.Error;

        public string Log(string message, Exception exception, string attachmentText)
        {
            // TrackError needs an exception, so a message-only call throws and catches an
            // AppCenterException to get one that carries a stack trace.
            if (exception == null)
            {
                try
                {
                    throw new AppCenterException(message);
                }
                catch (AppCenterException ex)
                {
                    exception = ex;
                }
            }

            // The attachment name uses local time to the minute, in day-month-year and hour-minute
            // form.
            var fileName = $"logs_{DateTime.Now:dd-MM-yyyy_HH-mm}.txt";
            var properties = new Dictionary<string, string>
            {
                ["exception_type"] = exception.GetType().FullName
            };
            
            var attachment = ErrorAttachmentLog.AttachmentWithText(attachmentText, fileName);
            Crashes.TrackError(exception, properties, attachment);
            
            // Returns an empty string, since the report itself goes to App Center.
            return string.Empty;
        }

        /// <summary>
        /// Ignores its inputs and returns an empty string.
        /// </summary>
        public string Log(string path, string message)
        {
            return string.Empty;
        }
    }
}
