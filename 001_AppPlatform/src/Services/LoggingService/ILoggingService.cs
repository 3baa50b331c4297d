/*
 * Logs a message, with an optional exception and attachment or with a path, at a readable level,
 * and returns a string.
 */
using App.Platform.Providers;

namespace App.Platform.Services.LoggingService
{
    public interface ILoggingService
    {
        LoggingLevel Level { get; }

        string Log(string message,
            System.Exception exception = null,
            string attachmentText = null
        );

        string Log(string path,
            string message);
    }
}
