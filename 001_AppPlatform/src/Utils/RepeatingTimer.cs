using System;
using System.Threading;

namespace App.Platform.Utils
{
    /// <summary>
    /// Calls the action every interval from the moment it is created until Stop; Start runs it
    /// again with the first call a full interval later.
    /// </summary>
    public class RepeatingTimer
    {
        private readonly int _interval;
        private readonly Action _action;
        private readonly Timer _timer;

        public RepeatingTimer(int interval, Action action)
        {
            _interval = interval;
            _action = action;
            _timer = new Timer(_ => _action(), null, interval, interval);
        }

        public void Start()
        {
            _timer.Change(_interval, _interval);
        }

        public void Stop()
        {
            _timer.Change(Timeout.Infinite, Timeout.Infinite);
        }
    }
}
