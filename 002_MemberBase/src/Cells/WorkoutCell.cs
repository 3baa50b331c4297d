/*
 * Shows a workout as a row with its title and a star button wrapped in a loading layout.
 * UpdateStyles writes the Starred and Private states into the cell's ClassId and the star state
 * into the button's StyleId. A tap flips Starred on the model before sending the star request,
 * then restyles once the request finishes.
 */
using System;
using Member.Base.Api;
using Member.Base.Api.Controllers.Tags;
using Member.Base.Api.Models.Serialize.Workout;
using App.Platform.Api.Fields;
using App.Platform.Forms;
using App.Platform.Forms.Controls;
using App.Platform.Ioc;
using Xamarin.Forms;
using Index = Member.Base.Api.Models.Serialize.Workout.Index;
using ViewCell = App.Platform.Forms.ViewCell;

namespace Member.Base.Cells
{
    [Provides(typeof(WorkoutCell))]
    public class WorkoutCell : ViewCell
    {
        public Button StarButton { get; set; }
        public LoadingStackLayout LoadingLayout { get; set; }

        protected override void SetupUI()
        {
            NameLabel = new Label();

            StarButton = new Button
            {
                Command = new Command(StarButtonClick)
            };

            View = new StackLayout
            {
                Children =
                {
                    NameLabel,
                    (LoadingLayout = new LoadingStackLayout
                    {
                        Children =
                        {
                            StarButton
                        }                       
                    })
                }
            };
        }

        protected void UpdateStyles(Index workout)
        {
            // ClassId is reset and rebuilt on every call. A starred private workout gets " Starred
            // Private", with a leading space.
            ClassId = string.Empty;

            if (workout.Starred)
            {
                ClassId += " Starred";
            }

            if (workout.Visibility == Index.VisibilityEnum.Private)
            {
                ClassId += " Private";
            }

            if (StarButton != null)
            {
                StarButton.StyleId = workout.Starred ? "Filled Star Button" : "Empty Star Button";
            }
        }

        protected override void OnModelUpdated(object model)
        {
            var workout = model as Index;
            // The model must be a non-null workout Index, or this line throws.
            NameLabel.Text = UIConfig.ToUpperIfConfigured(workout.Title);

            UpdateStyles(workout);
        }

        protected async void StarButtonClick()
        {
            // StarButtonClick expects the current model to be a workout Index.
            var workout = Model as Index;

            bool newValue = !workout.Starred;

            // The flag changes before the request is sent, and the button is restyled only after
            // WaitFor returns. The model is not changed again whatever the response.
            workout.Starred = newValue;
            await LoadingLayout.WaitFor(new StarsController().StarWorkout(workout.Id, newValue));

            UpdateStyles(workout);           
        }
    }
}
