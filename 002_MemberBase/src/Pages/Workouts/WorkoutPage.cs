/*
 * Runs one workout: loads it by the intent's id, then drives a WorkoutPlayer with a one-second
 * RepeatingTimer that calls Tick. Start, Pause, Resume, Stop and the previous and next buttons
 * call methods that keep the player and timer in step, and StartWorkout builds a fresh player each
 * time. Background music comes from song ids saved per workout in the repository; the queue is
 * rebuilt when the page loads and after the user picks tracks. A player waiting for music
 * callbacks is attached right after each rebuild. The running workout is stopped when the page
 * disappears or the app is minimized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using App.Platform.Commands.Navigation;
using App.Platform.Extensions;
using App.Platform.Forms;
using App.Platform.Forms.Controls;
using App.Platform.Ioc;
using App.Platform.Media.Audio;
using App.Platform.Media.Music;
using App.Platform.Services.DatabaseService;
using App.Platform.Utils;
using FFImageLoading;
using FFImageLoading.Transformations;
using Member.Base.Api.Controllers.Media;
using Member.Base.Api.Controllers.Stats;
using Member.Base.Api.Models.Serialize.Workout;
using Member.Base.Api.Models.Serialize.WorkoutCategory;
using static Member.Base.Api.Models.Stats.Create.Request;
using Member.Base.Api.Models.Workouts.Show;
using Member.Base.Cells.CollectionCells;
using Member.Base.Commands;
using Member.Base.Helpers;
using Member.Base.Models;
using Member.Base.Models.Settings;
using Member.Base.Utils.Workouts;
using Xamarin.Forms;
using Show = Member.Base.Api.Models.Serialize.Workout.Show;
using PlatformApplication = App.Platform.Forms.Application;
using TaskExtensions = App.Platform.Extensions.TaskExtensions;

namespace Member.Base.Pages.Workouts
{
    public partial class WorkoutPage : AsyncContentPageWithIntent<Api.Models.Serialize.Workout.Index>
    {
        /// <summary>
        /// Null until the first StartWorkout, hence the null-conditional calls; stopped on pause
        /// and replaced on each start.
        /// </summary>
        protected RepeatingTimer timer;
        protected readonly IRepository _repo;
        public Show Model { get; set; }
        /// <summary>
        /// When true, LoadPageAsync starts the workout once the workout has been loaded.
        /// </summary>
        public bool Autostart;

        public SmartVideoView VideoView { get; set; }
        public Button StartButton { get; set; }
        public Button PauseButton { get; set; }
        public Button ResumeButton { get; set; }
        public Button StopButton { get; set; }
        public Button PreviewExercisesButton { get; set; }
        public Button SelectTracksButton { get; set; }
        public Button PrevExerciseButton { get; set; }
        public Button NextExerciseButton { get; set; }
        public Label CurrentExerciseLabel { get; set; }
        public Label NextExerciseLabel { get; set; }
        public Label TimerLabel { get; set; }
        public Label ExerciseSectionLabel { get; set; }

        protected IMusicQueue MediaQueue { get; set; }

        /// <summary>
        /// Set only by StartWorkout; Pause, Resume, Stop, PrevExercise and NextExercise use it
        /// unchecked, so they assume a workout has been started.
        /// </summary>
        protected WorkoutPlayer workoutPlayer;
        private WorkoutPlayer prevSubscribedWorkoutPlayer;
        /// <summary>
        /// Holds a player whose music callbacks still wait for a queue; it is cleared and handed to
        /// SetupWorkoutMusicCallbacks after each queue build.
        /// </summary>
        private WorkoutPlayer prevMustSubscribeWorkoutPlayer;

        public WorkoutPage()
        {
            _repo = Resolver.Resolve<IRepository>();
            Title = Localization.WorkoutPage.Title;
            // Stops the workout only if one was started on this page.
            Resolver.Resolve<PlatformApplication>().OnApplicationMinimized += () =>
            {
                if (workoutPlayer != null)
                    StopWorkout();
            };
        }

        protected override void SetupControls()
        {
            base.SetupControls();

            PreviewExercisesButton = new Button
            {
                StyleClass = new[] { "StackLayoutRelativeLayoutBottomButtonPreviewExercises" },
                Command = new NavigationCommand<PreviewExercisesPage.IntentType, PreviewExercisesPage>(Navigation, null, true)
            };

            SelectTracksButton = new Button()
            {
                StyleClass = new[] { "StackLayoutRelativeLayoutBottomButtonSelectTracks" },
                Command = new Command(() => OnPickMusicTracksClicked())
            };

            StartButton = new Button()
            {
                Text = Localization.WorkoutPage.StartButton,
                StyleClass = new[] { "StackLayoutRelativeLayoutBottomButtonStart" },
                Command = new Command(() => StartWorkout())
            };

            PauseButton = new Button()
            {
                Text = Localization.WorkoutPage.PauseButton,
                StyleClass = new[] { "StackLayoutRelativeLayoutBottomButtonPause" },
                Command = new Command(() => PauseWorkout())
            };

            ResumeButton = new Button()
            {
                Text = Localization.WorkoutPage.ResumeButton,
                StyleClass = new[] { "StackLayoutRelativeLayoutBottomButtonResume" },
                Command = new Command(() => ResumeWorkout())
            };

            StopButton = new Button()
            {
                Text = Localization.WorkoutPage.StopButton,
                StyleClass = new[] { "StackLayoutRelativeLayoutBottomButtonStop" },
                Command = new Command(() => StopWorkout())
            };

            PrevExerciseButton = new Button()
            {
                StyleClass = new[] { "StackLayoutRelativeLayoutBottomButtonPrevExercise" },
                Text = Localization.WorkoutPage.PrevExerciseButton,
                Command = new Command(() => PrevExercise())
            };

            NextExerciseButton = new Button()
            {
                StyleClass = new[] { "StackLayoutRelativeLayoutBottomButtonNextExercise" },
                Text = Localization.WorkoutPage.NextExerciseButton,
                Command = new Command(() => NextExercise())
            };

            NextExerciseLabel = new Label()
            {
                StyleClass = new[] { "StackLayoutRelativeLayoutBottomLabelNextExercise" }
            };

            ExerciseSectionLabel = new Label()
            {
                StyleClass = new[] { "StackLayoutRelativeLayoutBottomLabelExerciseSection" }
            };

            TimerLabel = new Label()
            {
                StyleClass = new[] { "StackLayoutRelativeLayoutBottomLabelTimer" }
            };

            CurrentExerciseLabel = new Label()
            {
                StyleClass = new[] { "StackLayoutRelativeLayoutExerciseInfoLabelCurrentExercise" }
            };
        }

        protected override async Task LoadPageAsync()
        {
            // Built before the workout is fetched, so on first load Model is null and
            // BuildMediaQueue falls back to Intent.Id.
            MediaQueue = await BuildMediaQueue();


            if (prevMustSubscribeWorkoutPlayer != null)
            {
                // The field is cleared before the call, so each waiting player is attached once.
                var player = prevMustSubscribeWorkoutPlayer;
                prevMustSubscribeWorkoutPlayer = null;
                SetupWorkoutMusicCallbacks(player);
            }

            var response = await new WorkoutsController().ShowAsync(Intent.Id);
            Model = response.Workout;

            // Without a workout the preview button gets no parameter and Autostart does nothing.
            if (Model == null)
                return;


            if (PreviewExercisesButton != null)
                PreviewExercisesButton.CommandParameter = new PreviewExercisesPage.IntentType() { Workout = Model };

            // Autostart runs once Model is loaded; an empty response returned above.
            if (Autostart)
            {
                await Task.Delay(1);
                StartWorkout();
            }
        }

        public void StartWorkout()
        {
            if (Model == null)
                return;

            // The timer lambda reads the workoutPlayer field at each tick, so a leftover timer
            // would also tick the new player and it would advance twice a second.
            timer?.Stop();
            workoutPlayer = new WorkoutPlayer(Model);
            // Callbacks and subscriptions are set up before Start, so they are in place for
            // whatever Start does.
            SetupWorkoutPlayerCallbacks(workoutPlayer);
            SubscribeToWorkoutPlayerEvents(workoutPlayer);
            workoutPlayer.Start();
            // One Tick per 1000 ms, started only after the player has started.
            timer = new RepeatingTimer(1000, () => workoutPlayer.Tick());

            // Records a Play event for this workout id.
            StatsController.TrackWorkoutEvent(TickHash.OperationNameEnum.Play, Model.Id);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (workoutPlayer != null)
                StopWorkout();
        }

        public void PauseWorkout()
        {
            // Both the player and the timer are paused, so no ticks arrive while paused.
            workoutPlayer.Pause();
            timer?.Stop();
        }

        public void ResumeWorkout()
        {
            workoutPlayer.Resume();
            timer?.Start();
        }

        public void StopWorkout()
        {
            workoutPlayer.Stop();
        }

        protected void AfterExerciseChanged()
        {
            // Does nothing if no workout was ever started; otherwise the timer is stopped and only
            // restarted when the player is not paused.
            if (timer != null)
            {
                timer.Stop();
                if (!workoutPlayer.IsPaused)
                    timer.Start();
                else
                    workoutPlayer.Pause();
            }
        }

        public void PrevExercise()
        {
            workoutPlayer.PrevExercise();
            AfterExerciseChanged();
        }

        public void NextExercise()
        {
            workoutPlayer.NextExercise();
            AfterExerciseChanged();

            // The index logged is read after the move, so it is the exercise landed on, not the
            // one skipped.
            StatsController.TrackWorkoutEvent(TickHash.OperationNameEnum.Skip, Model.Id, workoutPlayer.CurrentExerciseIndex);
        }

        /// <summary>
        /// Empty here; a subclass overrides it to hook into each new player before it starts.
        /// </summary>
        protected virtual void SubscribeToWorkoutPlayerEvents(WorkoutPlayer workoutPlayer) { }
        #region Music

        protected async Task OnPickMusicTracksClicked()
        {
            if (Model == null)
                return;

            // Settings are stored per workout, keyed by the workout id.
            var workoutSettings = _repo.Get<WorkoutSettings>(Model.Id);

            // The loading state is shown on the main thread while the picker is open and cleared
            // at the end with OnPageLoaded.
            Device.BeginInvokeOnMainThread(OnPageLoading);
            var songsPicker = Resolver.Resolve<ISongsPicker>();
            songsPicker.Title = Localization.WorkoutPage.MusicPickerTitle;
            songsPicker.DoneButtonTitle = Localization.WorkoutPage.MusicPickerDone;
            // The picker is preselected with the saved ids, or nothing when no settings exist yet.
            var ids = await songsPicker.PickSongsAsync(Navigation, workoutSettings?.SongIds ?? new List<string>());

            // With no saved settings a new record is created; either way it gets this workout id
            // and the picked ids before saving.
            if (workoutSettings == null)
                workoutSettings = new WorkoutSettings();
            workoutSettings.WorkoutId = Model.Id;
            workoutSettings.SongIds = ids;
            _repo.Save(workoutSettings);

            // Rebuilt so the new selection is what plays.
            MediaQueue = await BuildMediaQueue();

            if (prevMustSubscribeWorkoutPlayer != null)
            {
                var player = prevMustSubscribeWorkoutPlayer;
                prevMustSubscribeWorkoutPlayer = null;
                SetupWorkoutMusicCallbacks(player);
            }

            Device.BeginInvokeOnMainThread(OnPageLoaded);
        }

        protected async Task<IMusicQueue> BuildMediaQueue()
        {
            // Prefers the loaded workout's id and falls back to the intent; with neither, no queue
            // is built.
            var id = Model?.Id ?? Intent?.Id;

            if (Resolver.Resolve<IDevice>().IsSimulator() || !id.HasValue)
                return null;

            var ws = _repo.Get<WorkoutSettings>(id.Value);

            // No saved settings or no SongIds gives a null queue, but an empty list still builds
            // one.
            if (ws?.SongIds == null)
                return null;

            if (SelectTracksButton != null)
                SelectTracksButton.Text = !ws.SongIds.Any() ? "♫" : ws.SongIds.Count().ToString();

            // The queue is created on the main thread and set to Loop, so the selection repeats
            // for as long as it plays.
            return await TaskExtensions.BeginInvokeOnMainThreadAsync(() =>
            {
                var queue = Resolver.Resolve<IMusicPlayer>().CreateQueueFromLibraryItems(ws.SongIds);
                queue.Loop = true;
                return queue;
            });
        }

        protected void OnMediaQueuePlayAsync()
        {
            // No queue is built with no saved songs or on a simulator, and then nothing plays.
            MediaQueue?.PlayAsync();
        }
        /// <summary>
        /// Prefers the cached download of the audio cue; if the cue is empty or not cached it plays
        /// the bundled fallback, and if that is empty too nothing plays.
        /// </summary>
        protected void PlayWorkoutSound(string audioCue, string fallbackSound)
        {
            if (!string.IsNullOrEmpty(audioCue))
            {
                var cache = Resolver.Resolve<FileDownloader>().CheckCachedVersionOfFile(audioCue);

                if (!string.IsNullOrEmpty(cache))
                {
                    Resolver.Resolve<ISoundPlayer>().PlayFileAsync(cache, true);
                    return;
                }
            }

            if (!string.IsNullOrEmpty(fallbackSound))
                Resolver.Resolve<ISoundPlayer>().PlayResourceAsync(fallbackSound);
        }

        /// <summary>
        /// Plays for any value of 3 or less, including 0 and negatives, so calling it once per
        /// second from 3 down to 0 gives four beeps.
        /// </summary>
        protected void LastThreeSecondsSound(long seconds)
        {
            if (seconds <= 3)
            {
                Resolver.Resolve<ISoundPlayer>().PlayResourceAsync("Sounds/WorkoutSeconds.mp3");
            }
        }
        #endregion
    }
}
