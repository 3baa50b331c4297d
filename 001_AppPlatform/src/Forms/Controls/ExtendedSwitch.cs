using System;
using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
    /// <summary>
    /// Switch whose Toggled event passes just the new value.
    /// </summary>
    public class ExtendedSwitch : Switch
    {
        public ExtendedSwitch()
        {
            base.Toggled += (sender, e) => Toggled?.Invoke(e.Value);
        }

        public new event Action<bool> Toggled;
    }
}
