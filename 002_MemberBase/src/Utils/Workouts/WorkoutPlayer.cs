using System;
using Member.Base.Api.Models.Serialize.Workout;
using Exercise = Member.Base.Api.Models.Serialize.Excercise.Show;

namespace Member.Base.Utils.Workouts
{
    /// <summary>
    /// Plays a workout's exercises one after another, each through an ExercisePlayer. The page
    /// calls Tick once a second; the events report what happens. The last exercise's end
    /// completes the workout and stops the player.
    /// </summary>
    public class WorkoutPlayer
    {
        public const string PreparePhase = "prepare";
        public const string WorkPhase = "work";
        public const string RestPhase = "rest";

        private readonly Show _workout;
        private ExercisePlayer _exercisePlayer;

        public WorkoutPlayer(Show workout)
        {
            _workout = workout;
        }

        public int CurrentExerciseIndex { get; private set; }

        /// <summary>
        /// From Start until Stop, paused or not.
        /// </summary>
        public bool IsRunning { get; private set; }

        public bool IsPaused { get; private set; }

        public Exercise CurrentExercise => _workout.Excercises[CurrentExerciseIndex];

        /// <summary>
        /// The exercise after the current one, or null on the last.
        /// </summary>
        public Exercise UpcomingExercise => CurrentExerciseIndex + 1 < _workout.Excercises.Count ? _workout.Excercises[CurrentExerciseIndex + 1] : null;

        public event Action Started;
        public event Action<Exercise> ExerciseStarted;
        /// <summary>
        /// A phase of the current exercise begins: PreparePhase, WorkPhase or RestPhase.
        /// </summary>
        public event Action<string> PhaseStarted;
        /// <summary>
        /// The seconds left in the current phase, once per Tick.
        /// </summary>
        public event Action<long> Ticked;
        public event Action Paused;
        public event Action Resumed;
        public event Action Stopped;
        /// <summary>
        /// The last exercise ended by itself; Stopped follows.
        /// </summary>
        public event Action Completed;

        public void Start()
        {
            CurrentExerciseIndex = 0;
            IsPaused = false;
            IsRunning = true;
            Started?.Invoke();
            StartExercise();
        }

        /// <summary>
        /// Does nothing while paused or stopped.
        /// </summary>
        public void Tick()
        {
            if (IsPaused)
                return;

            _exercisePlayer?.Tick();
        }

        public void Pause()
        {
            IsPaused = true;
            Paused?.Invoke();
        }

        public void Resume()
        {
            IsPaused = false;
            Resumed?.Invoke();
        }

        public void Stop()
        {
            _exercisePlayer = null;
            IsPaused = false;
            IsRunning = false;
            Stopped?.Invoke();
        }

        /// <summary>
        /// Restarts the previous exercise, or the first one again when already on it.
        /// </summary>
        public void PrevExercise()
        {
            CurrentExerciseIndex = Math.Max(0, CurrentExerciseIndex - 1);
            StartExercise();
        }

        /// <summary>
        /// Moves to the next exercise; past the last one the workout stops.
        /// </summary>
        public void NextExercise()
        {
            if (UpcomingExercise == null)
            {
                Stop();
                return;
            }

            CurrentExerciseIndex++;
            StartExercise();
        }

        private void StartExercise()
        {
            if (_workout.Excercises == null || _workout.Excercises.Count == 0)
            {
                Stop();
                return;
            }

            var player = new ExercisePlayer(CurrentExercise)
            {
                OnPrepare = (session, cycle) => PhaseStarted?.Invoke(PreparePhase),
                OnWork = (session, cycle) => PhaseStarted?.Invoke(WorkPhase),
                OnRest = (session, cycle) => PhaseStarted?.Invoke(RestPhase),
                OnPrepareTick = OnTick,
                OnWorkTick = OnTick,
                OnRestTick = OnTick,
            };
            // Only the player of the current exercise may move the workout on; one replaced by a
            // jump is ignored when it finishes.
            player.OnDone = () =>
            {
                if (_exercisePlayer != player)
                    return;
                if (UpcomingExercise == null)
                    Completed?.Invoke();
                NextExercise();
            };

            _exercisePlayer = player;
            ExerciseStarted?.Invoke(CurrentExercise);
            player.ConfigureSession();
        }

        private void OnTick(long seconds)
        {
            Ticked?.Invoke(seconds);
        }
    }
}
