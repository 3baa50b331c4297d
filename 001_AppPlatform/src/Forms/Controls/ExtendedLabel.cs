using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
    /// <summary>
    /// The app's label, styled through its style classes.
    /// </summary>
    public class ExtendedLabel : Label
    {
    }
}
