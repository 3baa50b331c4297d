using System;
using App.Platform.Utils;
using Member.Base.Api.Models.Serialize.Excercise;

namespace Member.Base
{
    /// <summary>
    /// Interval timer with the states none, prepare, work, rest and done. Each call to Tick
    /// advances the state machine first, then reports the current timer and decrements it.
    /// </summary>
    public class ExercisePlayer
    {
        public Show Exercise { get; private set; }

        private SimpleStateMachine stateMachine;

        private long session;
        private long cycle;
        private long timer;
        
        protected Action<long> ticker;  

        public ExercisePlayer(Show exercise)
        {
            Exercise = exercise;
        }

        /// <summary>
        /// The transition runs before ticker, so the OnEnter of a new state sets timer and ticker
        /// before the first tick of that state is reported.
        /// </summary>
        public void Tick()
        {
            stateMachine.NextState();
            ticker(timer);
            timer--;
        }

        public void Stop()
        {
        }

        public Action<long, long> OnPrepare { get; set; }
        public Action<long> OnPrepareTick { get; set; }
        public Action<long, long> OnWork { get; set; }
        public Action<long> OnWorkTick { get; set; }
        public Action<long, long> OnRest { get; set; }
        public Action<long> OnRestTick { get; set; }
        public Action OnDone { get; set; }
        public string CurrentState => stateMachine.State;


        /// <summary>
        /// Must run before Tick, since it creates the state machine. Its own final Tick leaves none
        /// and reports the first second of the starting phase.
        /// </summary>
        public void ConfigureSession()
        {
            stateMachine = new SimpleStateMachine("none");

            session = 0;
            cycle = 0;
            timer = 0;

            // With no prepare phase, the session count goes up here, because the prepare OnEnter
            // that normally does it is skipped.
            stateMachine.AddTransition("none", () =>
            {
                if (Exercise.Prepare > 0)
                    return "prepare";
                session++;
                cycle = 0;
                return "work";
            });

            stateMachine.AddTransition("prepare", () => timer > 0 ? "prepare" : "work");
            // Starts a work phase: on entering work, and from the work transition itself when
            // there is no rest, because OnEnter does not run while the state stays work.
            Action startWork = () =>
            {
                cycle++;
                timer = Exercise.Work;
                ticker = OnWorkTick;
                OnWork(session, cycle);
            };
            // With Rest at 0, work skips rest and moves straight on to the next cycle, the next
            // session or done.
            stateMachine.AddTransition("work", () =>
            {
                if (timer > 0)
                    return "work";
                if (Exercise.Rest > 0)
                    return "rest";
                if (cycle < Exercise.Cycles)
                {
                    startWork();
                    return "work";
                }
                return session >= Exercise.Sessions ? "done" : "prepare";
            });
            // After rest, cycles continue until Cycles is reached. Further sessions then start
            // from prepare, which resets the cycle count.
            stateMachine.AddTransition("rest", () => timer > 0 ? "rest" : (cycle >= Exercise.Cycles
                ? session >= Exercise.Sessions
                    ? "done"
                    : "prepare"
                : "work"));


            stateMachine.OnEnter("prepare", () =>
            {
                session++;
                cycle = 0;
                timer = Exercise.Prepare;
                ticker = OnPrepareTick;
                OnPrepare(session, cycle);
            });

            stateMachine.OnEnter("work", startWork);

            stateMachine.OnEnter("rest", () =>
            {
                timer = Exercise.Rest;
                ticker = OnRestTick;
                OnRest(session, cycle);
            });

            stateMachine.OnEnter("done", () =>
            {
                // The no-op ticker lets the Tick that entered done report without using a phase
                // callback.
                ticker = s => { };
                Stop();
                OnDone();
            });

            Tick();
        }
    }
}
