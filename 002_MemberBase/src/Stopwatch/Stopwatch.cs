/*
 * Stopwatch carries the PreparationCountdownOn flag, and the nested StopwatchSession measures
 * total and lap time from Clock timestamps rather than by counting ticks. A 50 ms timer refreshes
 * DateNow and raises ChangedWithSplit. Stop records the stop moment, and the next Start adds the
 * gap to both pause totals, so stopping and restarting behaves like a pause. Prepare runs a
 * five-second countdown on a one-second timer and then calls Start. The Pause and Resume overrides
 * do nothing.
 */
using System;
using System.Collections.Generic;
using App.Platform.Ioc;
using App.Platform.Utils;
using Member.Base.Models.Settings;
using Member.Base.Services;

namespace Member.Base.Stopwatch
{
    public class Stopwatch
    {
		public bool PreparationCountdownOn { get; set; }

        public Stopwatch()
        {
        }

        public class StopwatchSession : Session
        {
            public class Lap
            {
                public TimeSpan Time { get; set; }
                public int Number { get; set; }
            }

            /// <summary>
            /// null means the session is reset (IsReseted). It is set only by the first Start after
            /// construction or Reset.
            /// </summary>
            protected DateTime? StartTime;
            protected DateTime? LapStartTime;
            protected DateTime? PauseClickTime;

            public Action<StopwatchSession, bool> ChangedWithSplit;

            protected const int TICK_DELAY = 50;

            protected TimeSpan LapPauseTotalTime { get; set; }

            protected TimeSpan PauseTotalTime { get; set; }

            /// <summary>
            /// The last sampled clock value. TotalTime and LapTime advance only when a tick or
            /// Start updates it.
            /// </summary>
            protected DateTime DateNow { get; set; }

            public bool IsReseted { get => StartTime == null; }

            public TimeSpan TotalTime
            {
                get
                {
                    if (StartTime == null)
                    {
                        return TimeSpan.Zero;
                    }

                    // Example: start at 10:00:00, stop at 10:00:30, start again at 10:00:40, and a
                    // tick at 10:01:00 give PauseTotalTime 10s and TotalTime 50s.
                    return DateNow - StartTime.Value - PauseTotalTime;
                }
                protected set { }
            }

            public TimeSpan LapTime
            {
                get
                {
                    if (StartTime == null)
                    {
                        return TimeSpan.Zero;
                    }

                    // LapStartTime is set together with StartTime, so it is non-null whenever this
                    // line is reached.
                    return DateNow - LapStartTime.Value - LapPauseTotalTime;
                }
                protected set { }
            }

            /// <summary>
            /// The Clock is resolved from the container on every access.
            /// </summary>
            protected Clock Clock => Resolver.Resolve<Clock>();

            public List<Lap> Laps { get; protected set; }

            public Stopwatch Stopwatch { get; protected set; }

            public StopwatchSession (Stopwatch stopwatch)
            {
                State = StopwatchSessionState.Stopped;
                this.Stopwatch = stopwatch;
                Laps = new List<Lap>();
            }

            protected override void OnSecondTick()
            {
                DateNow = Clock.Now;

                FireChangedEventWithSplit();
            }

            /// <summary>
            /// Requires a prior Start, because LapStartTime.Value throws InvalidOperationException
            /// when it is null. It uses DateNow rather than the clock, so the recorded lap matches
            /// the last displayed time. Lap numbers start at 1.
            /// </summary>
            public void Split()
            {
                var dateNow = DateNow;

                Laps.Add(new Lap
                {
                    Time = dateNow - LapStartTime.Value - LapPauseTotalTime,
                    Number = Laps.Count + 1
                });

                LapStartTime = dateNow;
                LapPauseTotalTime = TimeSpan.Zero;

                FireChangedEventWithSplit(true);
            }

            /// <summary>
            /// Clears laps and all timestamps but leaves the timer and State as they are. TotalTime
            /// and LapTime read zero until the next Start sets StartTime.
            /// </summary>
            public void Reset()
            {
                Laps.Clear();
                StartTime = null;
                LapStartTime = null;
                PauseClickTime = null;

                LapPauseTotalTime = TimeSpan.Zero;
                PauseTotalTime = TimeSpan.Zero;

                DateNow = Clock.Now;

                FireChangedEventWithSplit(true);
            }

			public void Prepare()
			{
				// The countdown is reset to 5 only if the previous one had finished, so calling
				// Prepare mid-countdown keeps the remaining seconds.
				if (PrepareStateFinished)
                {
                    prepareTime = 5;
                }

				// Raises an immediate change so listeners show the countdown value before the
				// first one-second tick.
				OnSecondTick();
                
				timer = new RepeatingTimer(PREPARE_TICK_DELAY, () =>
				{
					// Counts down by one per tick and stops at zero, e.g. 5, 4, 3, 2, 1, 0 after
					// five ticks.
					prepareTime = prepareTime - (PrepareStateFinished ? 0 : 1);               
                
					OnSecondTick();
                
					// The timer null check makes the finish steps (stop the timer, raise
					// OnPrepareDone, call Start) run once.
					if (PrepareStateFinished && timer != null)
					{
						timer.Stop();
						timer = null;
                    
						if (OnPrepareDone != null)
						{
							OnPrepareDone();
						}
                    
						Start();
					}
				});

				// State is Running during the countdown, even though Start has not run yet.
				State = StopwatchSessionState.Running;
				FireStateChangedEvent();
				FireChangedEventWithSplit();                
			}

            public override void Start()
            {
                var now = Clock.Now;
                // A recorded stop moment is added to both pause totals. For example, a stop at
                // 10:00:30 and a start at 10:00:40 add 10s to each.
                if (PauseClickTime != null)
                {
                    var time = now - PauseClickTime.Value;
                    PauseTotalTime += time;
                    LapPauseTotalTime += time;
                }

                if (StartTime == null)
                {
                    DateNow = now;
                    StartTime = now;
                    LapStartTime = now;
                }

                // Stop here drops the old timer, records a new stop moment and raises Stopped
                // events before the Running ones below.
                if (timer != null)
                {
                    Stop();
                }

                timer = new RepeatingTimer(TICK_DELAY, () =>
                {
                    // Every tick of the running stopwatch forces prepareTime to 0, so
                    // PrepareStateFinished holds while it runs.
                    prepareTime = 0;

                    OnSecondTick();
                });

                State = StopwatchSessionState.Running;
                FireStateChangedEvent();
                FireChangedEventWithSplit();
            }

            public override void Stop()
            {
                if (timer != null)
                {
                    timer.Stop();
                    timer = null;
                }

                // The stop moment is recorded only after the countdown has finished, so a stop
                // during preparation adds no pause time on the next Start.
                if (this.PrepareStateFinished)
                {
                    PauseClickTime = Clock.Now;
                }

                State = StopwatchSessionState.Stopped;

                FireStateChangedEvent();
                FireChangedEventWithSplit();
            }

			/// <summary>
			/// An empty override, so Resume does nothing on a stopwatch session; restarting goes
			/// through Start.
			/// </summary>
			public override void Resume()
			{              
			}

			/// <summary>
			/// An empty override, so Pause does nothing on a stopwatch session; pausing goes
			/// through Stop.
			/// </summary>
			public override void Pause()
			{               
			}

			/// <summary>
			/// withSplit is true from Split and Reset, and false from ticks and state changes.
			/// </summary>
			protected void FireChangedEventWithSplit(bool withSplit = false)
			{
				if (ChangedWithSplit != null)
				{
                    ChangedWithSplit(this, withSplit);
				}
			}
		}
    }
}
