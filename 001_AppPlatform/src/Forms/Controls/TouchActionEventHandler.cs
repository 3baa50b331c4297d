using Xamarin.Essentials;

namespace App.Platform.Forms.Controls
{
    /// <summary>
    /// Touch action event handler.
    /// </summary>
    public delegate void TouchActionEventHandler(object sender, TouchActionEventArgs args);
}
