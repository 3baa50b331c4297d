namespace App.Platform.Forms.Popups
{
    /// <summary>
    /// Popup result.
    /// </summary>
    public enum PopupResult
    {
        /// <summary>
        /// None is zero, so an unset result reads as None, not Cancel.
        /// </summary>
        None,
        Cancel,
        OK
    }
}
