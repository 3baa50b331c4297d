/*
 * Declares debug and error logging with optional attachment text, plus fetching a backup of the
 * logs and clearing them.
 */
using System;
using System.Runtime.CompilerServices;

namespace App.Platform.Providers
{
    public interface ILoggingServiceProvider
    {
        /// <summary>
        /// CallerFilePath and CallerMemberName let the compiler fill in the caller's file and
        /// member, so callers leave those arguments out.
        /// </summary>
        void Debug(string message,
            Exception exception = null,
            string attachmentText = null,
            [CallerFilePath] string sourceFilePath = "",
            [CallerMemberName] string memberName = "");

        /// <summary>
        /// A call with two strings binds here, because the first overload's second parameter is an
        /// Exception.
        /// </summary>
        void Debug(string path,
            string message,
            string attachmentText = null,
            [CallerFilePath] string sourceFilePath = "",
            [CallerMemberName] string memberName = "");

        void Error(string message,
            Exception exception,
            string attachmentText = null,
            [CallerFilePath] string sourceFilePath = "",
            [CallerMemberName] string memberName = "");

        string GetLogsBackup();

        void ClearLogs();
    }
}
