using System;
using App.Platform.Forms;
using App.Platform.Ioc;
using App.Platform.Utils;
using Member.Base.Api.Controllers.Stats;
using Member.Base.Utils.Workouts;
using Xamarin.Forms;
using Exercise = Member.Base.Api.Models.Serialize.Excercise.Show;
using TickHash = Member.Base.Api.Models.Stats.Create.Request.TickHash;

namespace Member.Base.Pages.Workouts
{
    /// <summary>
    /// The layout of the workout page and the callbacks that show what the player does.
    /// </summary>
    public partial class WorkoutPage
    {
        protected override void SetupLayout()
        {
            base.SetupLayout();

            VideoView = new SmartVideoView { IsLoopEnabled = true, VerticalOptions = LayoutOptions.FillAndExpand };
            PreviewExercisesButton.Text = Localization.PreviewExercisesPage.Title;

            Content = new StackLayout
            {
                Children =
                {
                    VideoView,
                    new StackLayout
                    {
                        ClassId = "ExerciseInfo",
                        Children = { CurrentExerciseLabel, ActivityIndicator }
                    },
                    new StackLayout
                    {
                        ClassId = "Bottom",
                        Children =
                        {
                            ExerciseSectionLabel,
                            TimerLabel,
                            NextExerciseLabel,
                            new StackLayout
                            {
                                ClassId = "PlayerButtons",
                                Orientation = StackOrientation.Horizontal,
                                Children = { PrevExerciseButton, StartButton, PauseButton, ResumeButton, StopButton, NextExerciseButton }
                            },
                            new StackLayout
                            {
                                ClassId = "Buttons",
                                Orientation = StackOrientation.Horizontal,
                                Children = { PreviewExercisesButton, SelectTracksButton }
                            }
                        }
                    }
                }
            };

            UpdatePlayerButtons();
        }

        protected override void SetupLoadingLayout()
        {
            base.SetupLoadingLayout();
            ActivityIndicator.IsVisible = true;
        }

        /// <summary>
        /// Before the start the page shows the workout's first exercise.
        /// </summary>
        protected override void OnPageLoaded()
        {
            if (Model == null)
            {
                OnPageFailed();
                return;
            }

            base.OnPageLoaded();

            ActivityIndicator.IsVisible = false;
            Title = Model.Title;
            VideoView.ThumbnailUrl = Model.LandingImageUrl;

            if (workoutPlayer == null && Model.Excercises?.Count > 0)
            {
                ShowExercise(Model.Excercises[0], Model.Excercises.Count > 1 ? Model.Excercises[1] : null);
            }
        }

        /// <summary>
        /// Wires the page to a new player and drops the previous one; its music follows once a
        /// media queue exists.
        /// </summary>
        protected void SetupWorkoutPlayerCallbacks(WorkoutPlayer player)
        {
            if (prevSubscribedWorkoutPlayer != null)
            {
                prevSubscribedWorkoutPlayer.ExerciseStarted -= OnExerciseStarted;
                prevSubscribedWorkoutPlayer.PhaseStarted -= OnPhaseStarted;
                prevSubscribedWorkoutPlayer.Ticked -= OnTicked;
                prevSubscribedWorkoutPlayer.Started -= OnPlayerStateChanged;
                prevSubscribedWorkoutPlayer.Paused -= OnPlayerStateChanged;
                prevSubscribedWorkoutPlayer.Resumed -= OnPlayerStateChanged;
                prevSubscribedWorkoutPlayer.Stopped -= OnPlayerStopped;
                prevSubscribedWorkoutPlayer.Completed -= OnWorkoutCompleted;
            }

            player.ExerciseStarted += OnExerciseStarted;
            player.PhaseStarted += OnPhaseStarted;
            player.Ticked += OnTicked;
            player.Started += OnPlayerStateChanged;
            player.Paused += OnPlayerStateChanged;
            player.Resumed += OnPlayerStateChanged;
            player.Stopped += OnPlayerStopped;
            player.Completed += OnWorkoutCompleted;
            prevSubscribedWorkoutPlayer = player;

            if (MediaQueue != null)
                SetupWorkoutMusicCallbacks(player);
            else
                prevMustSubscribeWorkoutPlayer = player;
        }

        /// <summary>
        /// The music plays while the workout runs; the queue in use when the player reports is
        /// the one controlled.
        /// </summary>
        protected void SetupWorkoutMusicCallbacks(WorkoutPlayer player)
        {
            player.Started += OnMediaQueuePlayAsync;
            player.Paused += () => MediaQueue?.Pause();
            player.Resumed += () => MediaQueue?.Resume();
            player.Stopped += () => MediaQueue?.Stop();
        }

        /// <summary>
        /// The player reports from the timer's thread, so the views change on the main thread.
        /// </summary>
        private void OnExerciseStarted(Exercise exercise)
        {
            var upcoming = workoutPlayer?.UpcomingExercise;
            Device.BeginInvokeOnMainThread(() => ShowExercise(exercise, upcoming));
        }

        /// <summary>
        /// Each phase plays the exercise's own cue when it has one cached, else the bundled sound.
        /// </summary>
        private void OnPhaseStarted(string phase)
        {
            var exercise = workoutPlayer?.CurrentExercise;
            string title = null;

            switch (phase)
            {
                case WorkoutPlayer.PreparePhase:
                    title = Localization.PreviewExercisesPage.PrepTime;
                    PlayWorkoutSound(exercise?.PrepareAudioFileUrl, "Sounds/WorkoutPrepare.mp3");
                    break;
                case WorkoutPlayer.WorkPhase:
                    title = Localization.PreviewExercisesPage.WorkTime;
                    PlayWorkoutSound(exercise?.WorkAudioFileUrl, "Sounds/WorkoutWork.mp3");
                    break;
                case WorkoutPlayer.RestPhase:
                    title = Localization.PreviewExercisesPage.RestTime;
                    PlayWorkoutSound(exercise?.RestAudioFileUrl, "Sounds/WorkoutRest.mp3");
                    break;
            }

            Device.BeginInvokeOnMainThread(() => ExerciseSectionLabel.Text = title);
        }

        private void OnTicked(long seconds)
        {
            LastThreeSecondsSound(seconds);
            Device.BeginInvokeOnMainThread(() => TimerLabel.Text = TimeSpan.FromSeconds(seconds).ToString("mm\\:ss"));
        }

        private void OnPlayerStateChanged()
        {
            Device.BeginInvokeOnMainThread(UpdatePlayerButtons);
        }

        /// <summary>
        /// A stop, whether from the button, leaving the page or the last exercise ending, ends the
        /// timer too; the page then shows the workout ready to start again.
        /// </summary>
        private void OnPlayerStopped()
        {
            timer?.Stop();
            Device.BeginInvokeOnMainThread(() =>
            {
                ExerciseSectionLabel.Text = null;
                TimerLabel.Text = null;
                UpdatePlayerButtons();
            });
        }

        /// <summary>
        /// A workout done to its end is counted for the stats and for the rating prompt.
        /// </summary>
        private void OnWorkoutCompleted()
        {
            StatsController.TrackWorkoutEvent(TickHash.OperationNameEnum.WorkoutEnd, Model.Id);
            Device.BeginInvokeOnMainThread(async () => await Resolver.Resolve<RateMe>().EventWorkoutCompleted());
        }

        /// <summary>
        /// The exercise's loop video plays from the download cache when it is there.
        /// </summary>
        private void ShowExercise(Exercise exercise, Exercise upcoming)
        {
            CurrentExerciseLabel.Text = exercise.Name;
            NextExerciseLabel.Text = upcoming != null ? $"{Localization.PreviewExercisesPage.NextExercise}: {upcoming.Name}" : null;

            var videoUrl = exercise.LoopVideo?.FileUrl;
            if (!string.IsNullOrEmpty(videoUrl))
            {
                var cache = Resolver.Resolve<FileDownloader>().CheckCachedVersionOfFile(videoUrl);
                VideoView.Url = string.IsNullOrEmpty(cache) ? videoUrl : cache;
            }
            else
            {
                VideoView.Url = null;
            }
        }

        /// <summary>
        /// Start shows until a workout runs; then pause or resume, stop and the exercise jumps.
        /// </summary>
        private void UpdatePlayerButtons()
        {
            var running = workoutPlayer?.IsRunning == true;
            var paused = running && workoutPlayer.IsPaused;

            StartButton.IsVisible = !running;
            PauseButton.IsVisible = running && !paused;
            ResumeButton.IsVisible = paused;
            StopButton.IsVisible = running;
            PrevExerciseButton.IsVisible = running;
            NextExerciseButton.IsVisible = running;
        }
    }
}
