using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
    /// <summary>
    /// Image whose colour the style tints (see AppLayout.TintColor).
    /// </summary>
    public class TintImage : Image
    {
    }
}
