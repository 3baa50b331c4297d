// Stands in for Android's main thread: one thread runs what is posted to it, in order; it is the
// SynchronizationContext that Device.BeginInvokeOnMainThread and awaits post back to.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace AndroidHost
{
    public class MainLoop : SynchronizationContext, IDisposable
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Thread _thread;
        private readonly Stopwatch _sinceLastWork = Stopwatch.StartNew();
        private int _running;

        public MainLoop()
        {
            _thread = new Thread(Run) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        /// <summary>
        /// What the app threw on the main thread; on a device it would have crashed.
        /// </summary>
        public List<Exception> Errors { get; } = new List<Exception>();

        /// <summary>
        /// What is posted after the device is switched off never runs.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state)
        {
            try
            {
                _queue.Add(() => d(state));
            }
            catch (InvalidOperationException)
            {
            }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            Invoke(() => d(state));
        }

        public T Invoke<T>(Func<T> func)
        {
            var result = default(T);
            Invoke(() => { result = func(); });
            return result;
        }

        /// <summary>
        /// Runs the action on the main thread and waits for it; its exception comes back here.
        /// </summary>
        public void Invoke(Action action)
        {
            if (Thread.CurrentThread == _thread)
            {
                action();
                return;
            }

            System.Runtime.ExceptionServices.ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                _queue.Add(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        error = System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e);
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }

            error?.Throw();
        }

        /// <summary>
        /// Waits until the app has settled, or the limit passes: nothing queued or running on the
        /// main thread, no request under way, and for the quiet time either no work at all on the
        /// main thread or (while a timer keeps ticking) none on the network.
        /// </summary>
        public void WaitIdle(TimeSpan quiet, TimeSpan limit)
        {
            var waited = Stopwatch.StartNew();
            while (waited.Elapsed < limit)
            {
                lock (_sinceLastWork)
                {
                    var settled = _sinceLastWork.Elapsed >= quiet
                                  || (waited.Elapsed >= quiet && ModernHttpClient.NativeMessageHandler.SinceLastActivity >= quiet);
                    if (_queue.Count == 0 && _running == 0 && !ModernHttpClient.NativeMessageHandler.IsBusy && settled)
                        return;
                }
                Thread.Sleep(20);
            }
        }

        private void Run()
        {
            SetSynchronizationContext(this);
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                Interlocked.Exchange(ref _running, 1);
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    lock (Errors)
                        Errors.Add(e);
                    Console.Error.WriteLine($"[crash] {e}");
                }
                finally
                {
                    lock (_sinceLastWork)
                    {
                        _running = 0;
                        _sinceLastWork.Restart();
                    }
                }
            }
        }

        public void Dispose()
        {
            _queue.CompleteAdding();
        }
    }
}
