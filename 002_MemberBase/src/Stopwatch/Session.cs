/*
 * Abstract base for a timed session that moves between Stopped, Paused and Running. Start and
 * Resume create a RepeatingTimer that calls the subclass's OnSecondTick every PREPARE_TICK_DELAY
 * milliseconds (1000). Stop and Pause stop and drop that timer. Every transition sets State and
 * then raises StateChanged followed by Changed.
 */
using System;
using System.Timers;
using App.Platform.Api;
using App.Platform.Ioc;
using App.Platform.Utils;
using App.Platform.Services;
using Member.Base.Models.Settings;
using Member.Base.Services;

namespace Member.Base.Stopwatch
{
    public abstract class Session
    {
        public enum StopwatchSessionState
        {
            None,
            Stopped,
            Paused,
            Running
        }

        public Action<Session> StateChanged;

        public Action<Session> Changed;

        public Action OnDoneAction;

        public Action OnPrepareDone;

        protected RepeatingTimer timer;
        /// <summary>
        /// Remaining preparation countdown. PrepareStateFinished is true at zero or below, so a
        /// fresh session with the default 0 counts as already prepared.
        /// </summary>
        protected int prepareTime;
        protected const int PREPARE_TICK_DELAY = 1000;

        protected abstract void OnSecondTick();

        /// <summary>
        /// Before any call it holds the enum default, None.
        /// </summary>
        public virtual StopwatchSessionState State { get; protected set; }

        public int PrepareTime => prepareTime;

        public bool PrepareStateFinished { get => prepareTime <= 0; }

        public virtual void Start()
        {
            // Start first runs Stop on an existing timer, so subscribers see a Stopped event
            // before the Running one.
            if (timer != null)
            {
                Stop();
            }

            timer = new RepeatingTimer(PREPARE_TICK_DELAY, OnSecondTick);
            State = StopwatchSessionState.Running;
            FireStateChangedEvent();
            FireChangedEvent();
        }

        public virtual void Stop()
        {
            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }
            State = StopwatchSessionState.Stopped;
            FireStateChangedEvent();
            FireChangedEvent();
        }

        public virtual void Pause()
        {
            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }

            State = StopwatchSessionState.Paused;
            FireStateChangedEvent();
            FireChangedEvent();
        }

        public virtual void Resume()
        {
            // When a timer already exists, Resume returns without raising events and without
            // creating a second timer.
            if (timer != null)
            {
                return;
            }

            timer = new RepeatingTimer(PREPARE_TICK_DELAY, OnSecondTick);
            State = StopwatchSessionState.Running;
            FireStateChangedEvent();
            FireChangedEvent();
        }

        protected void FireStateChangedEvent()
        {
            if (StateChanged != null)
            {
                StateChanged(this);
            }
        }

        protected void FireChangedEvent()
        {
            if (Changed != null)
            {
                Changed(this);
            }
        }
    }
}
