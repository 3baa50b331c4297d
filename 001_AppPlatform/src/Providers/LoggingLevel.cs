namespace App.Platform.Providers
{
    /// <summary>
    /// Logging level.
    /// </summary>
    public enum LoggingLevel
    {
        /// <summary>
        /// The values rise from 0 to 2 in the order listed.
        /// </summary>
        Debug,
        Info,
        Error
    }
}
