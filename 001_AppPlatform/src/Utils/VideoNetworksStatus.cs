namespace App.Platform.Utils
{
    /// <summary>
    /// Video networks status.
    /// </summary>
    public enum VideoNetworksStatus
    {
        /// <summary>
        /// None is zero, so an unset status reads as None.
        /// </summary>
        None,
        Loaded,
        Start,
        Play,
        Pause,
        Ended,
        Stop,
        Playing
    }
}
