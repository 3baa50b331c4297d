// Stands in for Mono.Android's Android.OS.Handler: runs actions later on the thread that made it.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Android.OS
{
    public class Handler : Java.Lang.Object
    {
        /// <summary>
        /// The making thread's SynchronizationContext stands for its Looper; without one the action
        /// runs on a pool thread.
        /// </summary>
        private readonly SynchronizationContext looper = SynchronizationContext.Current;

        public bool PostDelayed(Action action, long delayMillis)
        {
            Task.Delay(TimeSpan.FromMilliseconds(delayMillis)).ContinueWith(delay =>
            {
                if (looper != null)
                {
                    looper.Post(state => action(), null);
                }
                else
                {
                    action();
                }
            });

            return true;
        }
    }
}
