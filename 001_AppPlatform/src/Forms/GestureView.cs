using System;
using Xamarin.Forms;

namespace App.Platform.Forms
{
    /// <summary>
    /// Frame whose platform renderer reports flings as Swiped and single taps as Tapped.
    /// </summary>
    public class GestureView : Frame
    {
        public event EventHandler Swiped;

        public event EventHandler Tapped;

        public void TriggerSwiped()
        {
            Swiped?.Invoke(this, EventArgs.Empty);
        }

        public void TriggerTapped()
        {
            Tapped?.Invoke(this, EventArgs.Empty);
        }
    }
}
