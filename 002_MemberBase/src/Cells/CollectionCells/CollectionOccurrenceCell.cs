/*
 * Renders one scheduled class occurrence as a swipeable row: a tinted background across the whole
 * row, the start time, a title line, a trainer line and a status label on the right. SetupUI
 * builds the grid once and wraps it in a SwipeToView whose action view and tap callback are handed
 * off to the two public delegate properties, each given whatever Model is bound at that moment.
 * OnModelUpdated fills the labels from the occurrence, works out the free-space text, and picks
 * one background style class from the occurrence flags.
 */
namespace Member.Base.Cells.CollectionCells
{
    #region

    using App.Platform.Forms;
    using App.Platform.Forms.Controls;
    using App.Platform.Forms.Helpers;
    using App.Platform.Ioc;
    using App.Platform.Utils;
    using App.Platform.ViewModels;
    using Member.Base.Api.Models.Serialize.Occurrence;
    using System;
    using System.Collections.Generic;
    using Xamarin.Forms;
    using Index = Member.Base.Api.Models.Serialize.Occurrence.Index;

    #endregion

    [Provides(typeof(CollectionOccurrenceCell))]
    public class CollectionOccurrenceCell : CollectionViewCell
    {
        // Built in field initializers, which run before the base constructor calls SetupUI, so
        // the labels exist when SetupUI adds them to the grid.
        protected Label TimeLabel = new Label { StyleClass = new[] { "OccurrenceCellStackLayoutContentsLabelTime" } };
        protected Label ServiceTitleLabel = new Label { StyleClass = new[] { "OccurrenceCellStackLayoutContentsStackLayoutDescriptionLabel" } };
        protected Label LocationLabel = new Label { StyleClass = new[] { "OccurrenceCellStackLayoutContentsStackLayoutDescriptionLabel" } };
        protected Label SpacesLabel = new Label { StyleClass = new[] { "OccurrenceCellStackLayoutContentsLabelSpaces" } };

        protected TintImage BackgroundImage;

        private Grid _contents;

        /// <summary>
        /// Supplies the view revealed on swipe for the current Model; when it is unset, the swipe
        /// receives null through the null-conditional call.
        /// </summary>
        public Func<object, View> ActionViewForModel { get; set; }

        public Action<object> ActionViewTapped { get; set; }

        protected override void SetupUI()
        {
            AutomationId = "occurrence_cell_id";
            BackgroundImage = new TintImage();
            this._contents = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition{ Width = GridLength.Auto },
                    new ColumnDefinition{ Width = GridLength.Star },
                    new ColumnDefinition{ Width = GridLength.Auto },
                },
            };

            this._contents.SetStyleClass("OccurrenceCellStackLayoutContents");
            // Added first so the labels added after it draw over it; it starts in column 0 until
            // the column span below stretches it across all three columns.
            this._contents.Children.Add(this.BackgroundImage);
            this._contents.Children.Add(this.TimeLabel);
            this._contents.Children.Add(
                new StackLayout
                {
                    StyleClass = new[] { "OccurrenceCellStackLayoutContentsStackLayoutDescription" },
                    Children =
                    {
                        this.ServiceTitleLabel,
                        this.LocationLabel,
                    },
                },
                1,
                0);
            this._contents.Children.Add(this.SpacesLabel, 2, 0);

            Grid.SetColumnSpan(this.BackgroundImage, 3);

            // The lambdas read this.Model when they are invoked, not when they are built, so a
            // reused cell passes the model it currently shows.
            var swipeable = new SwipeToView(this._contents)
            {
                GetActionsView = () => ActionViewForModel?.Invoke(this.Model),

                ActionViewTapped = () => ActionViewTapped?.Invoke(this.Model),
            };

            Content = swipeable;
            Content.BackgroundColor = Color.White;
        }

        protected override void OnModelUpdated(object model)
        {
            base.OnModelUpdated(model);

            var occurrence = ViewModelHelper.GetModelFromObject<Index>(model);
            // The sub-location is appended only when it differs, e.g. "Main" and "Pool" give "Main
            // (Pool)", while two equal names give just "Main".
            var locationName = occurrence.LocationName == occurrence.SubLocationName
                ? occurrence.LocationName
                : $"{occurrence.LocationName} ({occurrence.SubLocationName})";

            // Converted to club time and formatted as a 24-hour HH:mm in the localized culture,
            // e.g. 18:05.
            this.TimeLabel.Text = occurrence.OccursAt.ToClubTime().ToString("HH:mm", Resolver.Resolve<Localization>().Culture);
            this.ServiceTitleLabel.Text = $"{occurrence.ServiceTitle} {Resolver.Resolve<Localization>().At} {locationName}";
            // LocationLabel holds the trainer name; the location already sits in the title line
            // above.
            this.LocationLabel.Text = occurrence.TrainerName;

            // Example: a group size of 12 with 9 attended gives 3, which uses the plural pattern,
            // and exactly 1 uses the singular pattern. Zero shows Full for a joined member and
            // WaitList otherwise, and any nonzero value shows Booked for a joined member.
            var spaces = occurrence.ServiceGroupSize - occurrence.AttendedClientsCount;
            if (spaces == 0)
            {
                this.SpacesLabel.Text = occurrence.IsJoined
                    ? Resolver.Resolve<Localization>().Full
                    : Resolver.Resolve<Localization>().WaitList;
            }
            else
            {
                if (occurrence.IsJoined)
                {
                    this.SpacesLabel.Text = Resolver.Resolve<Localization>().Booked;
                }
                else if (spaces == 1)
                {
                    this.SpacesLabel.Text = string.Format(Resolver.Resolve<Localization>().OccurrenceEmptySpacePattern, 1);
                }
                else
                {
                    this.SpacesLabel.Text = string.Format(Resolver.Resolve<Localization>().OccurrenceEmptySpacesPattern, spaces);
                }
            }

            // Each later check overwrites the earlier one, so the winning style follows the order
            // Past, Waiting, Requested, Joined, Readonly, Full, then the default; Full uses <= so
            // attendance above the group size also counts as full.
            var styles = "OccurrenceCellBackground";
            if (occurrence.ServiceGroupSize <= occurrence.AttendedClientsCount)
            {
                styles = "OccurrenceCellBackgroundFull";
            }

            if (occurrence.IsReadonly)
            {
                styles = "OccurrenceCellBackgroundReadonly";
            }

            if (occurrence.IsJoined)
            {
                styles = "OccurrenceCellBackgroundJoined";
            }

            if (occurrence.IsRequested)
            {
                styles = "OccurrenceCellBackgroundRequested";
            }

            if (occurrence.IsWaiting)
            {
                styles = "OccurrenceCellBackgroundWaiting";
                this.SpacesLabel.Text = string.Format(Resolver.Resolve<Localization>().OccurrenceOnWaitListPattern, occurrence.PositionOnWaitingList);
                // Position 3 gives "3 on Wait List" and anything above 10 gives ">10 on Wait
                // List"; this overrides the free-space text chosen earlier.
                this.SpacesLabel.Text = occurrence.PositionOnWaitingList <= 10 ? $"{occurrence.PositionOnWaitingList} on Wait List" : ">10 on Wait List";
            }

            if (occurrence.IsPast)
            {
                styles = "OccurrenceCellBackgroundPast";
            }

            // The status label and the trainer line are shown only when ShowFreeSpaces is set.
            this.SpacesLabel.IsVisible = occurrence.ShowFreeSpaces;
            this.LocationLabel.IsVisible = occurrence.ShowFreeSpaces;
            this.BackgroundImage.SetStyleClass(styles);
        }
    }

}
