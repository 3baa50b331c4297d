using System;
using System.Threading;

namespace App.Platform.Utils
{
    /// <summary>
    /// Calls the callback once after dueTime milliseconds, then every period milliseconds (a period
    /// of -1 calls it once), until disposed.
    /// </summary>
    public class MasterTimer : IDisposable
    {
        private readonly Timer _timer;

        public MasterTimer(TimerCallback callback, int dueTime, int period)
        {
            _timer = new Timer(callback, this, dueTime, period);
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
