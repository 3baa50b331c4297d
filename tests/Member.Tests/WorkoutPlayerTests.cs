/*
 * Tests the order of a workout's events by starting a WorkoutPlayer and calling Tick until it
 * stops running. Each test records exercise, phase, completion and stop events in one list. It
 * compares the whole sequence, and also checks skipping exercises with NextExercise.
 */
using System.Collections.Generic;
using Member.Base.Utils.Workouts;
using Xunit;
using Exercise = Member.Base.Api.Models.Serialize.Excercise.Show;
using Workout = Member.Base.Api.Models.Serialize.Workout.Show;

namespace Member.Tests
{
    /// <summary>
    /// How a workout's exercises and their phases follow each other tick by tick.
    /// </summary>
    public class WorkoutPlayerTests
    {
        [Fact]
        public void PhasesRunThroughCyclesAndSessionsAndOnlyTheLastExercisesOwnEndCompletes()
        {
            var player = new WorkoutPlayer(new Workout
            {
                Excercises = new List<Exercise>
                {
                    new Exercise { Name = "A", Prepare = 1, Work = 2, Rest = 1, Sessions = 2, Cycles = 2 },
                    new Exercise { Name = "B", Work = 1 }
                }
            });
            var seen = new List<string>();
            player.ExerciseStarted += e => seen.Add(e.Name);
            player.PhaseStarted += seen.Add;
            player.Completed += () => seen.Add("completed");
            player.Stopped += () => seen.Add("stopped");

            player.Start();
            // The cap of 30 ticks ends the test even if the player never stops.
            for (var i = 0; i < 30 && player.IsRunning; i++)
            {
                player.Tick();
            }

            // Each cycle begins with prepare, then work and rest per session. Two sessions and two
            // cycles give two blocks of prepare, work, rest, work, rest. Exercise B only works,
            // then the workout completes and stops.
            Assert.Equal(new[] { "A", "prepare", "work", "rest", "work", "rest", "prepare", "work", "rest", "work", "rest", "B", "work", "completed", "stopped" }, seen);

            seen.Clear();
            player.Start();
            // Skipping past the last exercise stops the player without raising Completed.
            player.NextExercise();
            player.NextExercise();
            Assert.Equal(new[] { "A", "prepare", "B", "work", "stopped" }, seen);
        }

        [Fact]
        public void WithoutRestEveryCycleAndSessionStillRuns()
        {
            var player = new WorkoutPlayer(new Workout
            {
                Excercises = new List<Exercise> { new Exercise { Name = "A", Prepare = 1, Work = 1, Sessions = 2, Cycles = 2 } }
            });
            var seen = new List<string>();
            player.PhaseStarted += seen.Add;
            player.Completed += () => seen.Add("completed");

            player.Start();
            for (var i = 0; i < 30 && player.IsRunning; i++)
            {
                player.Tick();
            }

            // With no rest time, the rest phases are left out, but every work still runs.
            Assert.Equal(new[] { "prepare", "work", "work", "prepare", "work", "work", "completed" }, seen);
        }
    }
}
