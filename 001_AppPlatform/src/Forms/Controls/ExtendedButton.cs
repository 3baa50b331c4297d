using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
    /// <summary>
    /// The app's button, styled through its style classes.
    /// </summary>
    public class ExtendedButton : Button
    {
    }
}
