/*
 * Lists which button, if any, the navigation bar shows on its left.
 */
namespace App.Platform.Forms
{
    public enum NavigationBarLeftButton
    {
        None,
        Menu,
        Back
    }
}
