/*
 * Lays out an exercise preview row: a cached thumbnail, a name with up to four detail lines, and a
 * code label on the right. SetupUI creates the controls once. OnModelUpdated unwraps a Show,
 * clears the detail lines and fills them according to the exercise kind, then hides every line
 * whose text came out blank. The injected Localization supplies the captions and the culture used
 * to format times.
 */
namespace Member.Base.Cells.CollectionCells
{
    #region

    using System;
    using System.Collections.Generic;

    using App.Platform.Forms;
    using App.Platform.Forms.Helpers;
    using App.Platform.Ioc;
    using App.Platform.ViewModels;

    using FFImageLoading.Forms;

    using Member.Base.Api.Models.Serialize.Excercise;

    using Xamarin.Forms;

    #endregion

    [Provides(typeof(CollectionPreviewExerciseCell))]
    public class CollectionPreviewExerciseCell : CollectionViewCell
    {
        private Label _codeLabel;

        private CachedImage _image;

        private Label _nameLabel;

        /// <summary>
        /// Four slots, because the Tabata and Sets_Reps layouts each fill all four; the array is
        /// created in its field initializer, so it exists before SetupUI fills it.
        /// </summary>
        private Label[] _sublabels = new Label[4];

        protected readonly Localization Localization;

        public CollectionPreviewExerciseCell(Localization localization)
        {
            this.Localization = localization;
        }

        protected override void SetupUI()
        {
            this._nameLabel = new Label();
            this._nameLabel.SetStyleClass("CollectionPreviewExerciseCellNameLabel");

            this._image = new CachedImage();
            this._image.SetStyleClass("CollectionPreviewExerciseCellImage");

            for (var i = 0; i < this._sublabels.Length; i++)
            {
                this._sublabels[i] = new Label();
            }

            var layout = new StackLayout { Children = { this._nameLabel } };
            layout.SetStyleClass("CollectionPreviewExerciseCellStackLayout");

            foreach (var sub in this._sublabels)
            {
                sub.SetStyleClass("CollectionPreviewExerciseCellSublabel");
                layout.Children.Add(sub);
            }

            this._codeLabel = new Label();
            this._codeLabel.SetStyleClass("CollectionPreviewExerciseCodeLabel");

            var grid = new Grid();
            grid.SetStyleClass("CollectionPreviewExerciseCellGrid");
            grid.Children.Add(this._image);
            // Grid columns: the thumbnail in 0, the name and detail lines in 1, the code in 2.
            grid.Children.Add(layout, 1, 0);
            grid.Children.Add(this._codeLabel, 2, 0);

            this.Content = grid;
        }

        protected override void OnModelUpdated(object model)
        {

            // A model that does not unwrap to a Show leaves the cell unchanged, so it keeps
            // whatever it showed last.
            model = ViewModelHelper.GetModelFromObject<Show>(model);
            if (model is Show exc)
            {
                // Cleared first because a reused cell may still hold text from a kind that uses
                // more slots, such as a Tabata row's fourth line.
                foreach (var label in this._sublabels)
                {
                    label.Text = "";
                }

                if (exc.Kind == Show.KindEnum.Time)
                {
                    // TotalTime is in seconds, so 95 becomes 01:35; the colon is escaped because
                    // TimeSpan custom formats require literal characters to be escaped.
                    this._sublabels[0].Text = $"{this.Localization.PreviewExercisesPage.Time} {TimeSpan.FromSeconds(exc.TotalTime).ToString("mm\\:ss", this.Localization.Culture)}";

                    // A null Kcals counts as 0 and leaves the line empty, so the line is hidden
                    // below.
                    this._sublabels[1].Text = exc.Kcals.GetValueOrDefault() > 0 ?
                        $"{this.Localization.PreviewExercisesPage.Kcals} {exc.Kcals}" : "";
                }
                else if (exc.Kind == Show.KindEnum.Tabata)
                {
                    this._sublabels[0].Text = $"{this.Localization.PreviewExercisesPage.Time} {TimeSpan.FromSeconds(exc.TotalTime).ToString("mm\\:ss", this.Localization.Culture)}";
                    this._sublabels[1].Text = $"{this.Localization.PreviewExercisesPage.Sessions} {exc.Sessions}";
                    this._sublabels[2].Text = $"{this.Localization.PreviewExercisesPage.Cycles} {exc.Cycles}";

                    this._sublabels[3].Text = exc.Kcals.GetValueOrDefault() > 0 ?
                        $"{this.Localization.PreviewExercisesPage.Kcals} {exc.Kcals}" : "";
                }
                else if (exc.Kind == Show.KindEnum.Sets_Reps)
                {
                    // Sets_Reps shows Sessions as sets and Cycles as reps, and shows Notes as the
                    // weight only when Notes is non-empty.
                    this._sublabels[0].Text = $"{this.Localization.PreviewExercisesPage.Sets} {exc.Sessions}";
                    this._sublabels[1].Text = $"{this.Localization.PreviewExercisesPage.Reps} {exc.Cycles}";
                    this._sublabels[2].Text = string.IsNullOrEmpty(exc.Notes) ? "" : $"{this.Localization.PreviewExercisesPage.Weight} {exc.Notes}";

                    this._sublabels[3].Text = exc.Kcals.GetValueOrDefault() > 0 ?
                        $"{this.Localization.PreviewExercisesPage.Kcals} {exc.Kcals}" : "";
                }

                this._codeLabel.Text = exc.Code;
                // Visibility follows the text, so empty slots take no space, and a kind not
                // matched above shows no detail lines.
                foreach (var label in this._sublabels)
                {
                    label.IsVisible = !string.IsNullOrWhiteSpace(label.Text);
                }
                this._codeLabel.IsVisible = !string.IsNullOrWhiteSpace(this._codeLabel.Text);

                this._nameLabel.Text = exc.Name;
                this._image.Source = exc.ThumbnailUrl;
            }

        }
    }
}
