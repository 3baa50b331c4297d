using System;

namespace App.Platform.Forms.Controls
{
    /// <summary>
    /// Arguments of a touch action.
    /// </summary>
    public class TouchActionEventArgs : EventArgs
    {
    }
}
