namespace App.Platform.Forms.Popups
{
    /// <summary>
    /// Popup style.
    /// </summary>
    public enum PopupStyle
    {
        /// <summary>
        /// None is zero, so it is the default style.
        /// </summary>
        None,
        Center,
        UnderNavigationBar,
        OverTabBar
    }
}
