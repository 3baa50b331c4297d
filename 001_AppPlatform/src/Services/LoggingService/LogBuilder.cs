/*
 * Holds one settable string of log text and has no behaviour of its own.
 */
namespace App.Platform.Services.LoggingService
{
    public class LogBuilder
    {
        public string Text { get; set; }
    }
}
