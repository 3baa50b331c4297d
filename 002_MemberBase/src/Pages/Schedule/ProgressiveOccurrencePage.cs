/*
 * Builds an alternative layout for the class page on top of the base page's controls.
 * SetupControls first lets the base create its controls, then makes the logo and the labels.
 * SetupLayout puts them in a RelativeLayout where the logo takes a 16:9 band across the full width
 * and the labels stack takes the height left below it, with the bottom toolbar underneath.
 * OnPageLoaded lets the base fill the labels, then upper-cases the big title when that is
 * configured.
 */
using System.Collections.Generic;
using App.Platform.Forms.Extensions;
using Member.Base.Views.BottomToolbars;
using Xamarin.Forms;

namespace Member.Base.Pages.Schedule
{
    /// <summary>
    /// Variant layout: the service logo in a 16:9 slot on top, the class details below it and the
    /// booking action in the bottom bar, above the linked-clients roller.
    /// </summary>
    public class ProgressiveOccurrencePage : OccurrencePage
    {
        /// <summary>
        /// Creates the logo and the labels that the base page fills when the class has loaded.
        /// </summary>
        protected override void SetupControls()
        {
            // The base runs first, so the controls it creates, which the layout below uses
            // (duration, group size, description and action views), already exist. Any values it
            // gave these five properties are overwritten by the lines below.
            base.SetupControls();

            // The logo starts hidden, but the labels stack is still placed below a 16:9 band. Its
            // position comes from the width arithmetic in the layout, not from the logo's own
            // size.
            LogoImage = new Image { ClassId = "Logo", Aspect = Aspect.AspectFill, IsVisible = false };
            // The "ProgressiveBold" marker is set both as a style class and inside the ClassId.
            BigServiceTitleLabel = new Label { StyleClass = new List<string> { "ProgressiveBold" }, ClassId = "Title ProgressiveBold" };
            ServiceTitleLabel = new Label { ClassId = "ServiceTitle" };
            TimeLabel = new Label { ClassId = "Time" };
            LocationLabel = new Label { ClassId = "Location" };
        }

        /// <summary>
        /// ServiceTitleLabel is not laid out: the big title already shows the service.
        /// </summary>
        protected override void SetupLayout()
        {
            // ClassId takes the base type's name rather than this class's name, so anything
            // matching on ClassId sees the same value as for the plain page.
            ClassId = nameof(OccurrencePage);

            // The base SetupLayout is not called, so this tree replaces the base layout entirely.
            // UpdateView is handed to the linked-clients roller as its callback.
            BottomToolbar = new RollersBottomToolbar().WithLinkedClients(UpdateView).Build();

            // Worked example: with a width of 360 the band is 360 / 16 * 9 = 202.5 tall. The
            // labels start at y = 202.5 and are as tall as the parent height minus 202.5. Width is
            // a double, so nothing is truncated.
            Content = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    new RelativeLayout
                    {
                        // FillAndExpand makes the relative layout take the height left above the
                        // bottom toolbar; that height is the parent.Height in the constraints
                        // below.
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Children =
                        {
                            LogoImage.AddToRelativeLayout(parent => 0, parent => 0, parent => parent.Width, parent => parent.Width / 16 * 9),

                            new StackLayout
                            {
                                StyleClass = new List<string> { "StackLayoutLabelsLayout" },
                                ClassId = "LabelsLayout",
                                Children =
                                {
                                    BigServiceTitleLabel,
                                    new StackLayout { ClassId = "Occurrence", Children = { TimeLabel, LocationLabel } },
                                    new StackLayout { ClassId = "ServiceSummary", Children = { ServiceDurationLabel, ServiceGroupSizeLabel } },
                                    new ContentView { StyleClass = new List<string> { "Separator" }, ClassId = "Separator", StyleId = "Separator" },
                                    new ScrollView { ClassId = "Scroller", Content = ServiceDescriptionLayout },
                                    new StackLayout
                                    {
                                        StyleClass = new List<string> { "ProgressiveBottomStackLayout" },
                                        ClassId = "ProgressiveBottomLayout",
                                        Children = { ActionView }
                                    }
                                }
                            }.AddToRelativeLayout(parent => 0, parent => parent.Width / 16 * 9, parent => parent.Width, parent => parent.Height - parent.Width / 16 * 9),
                        }
                    },
                    BottomToolbar
                }
            };
        }

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();

            // With no model the labels were not filled, so nothing is upper-cased. Otherwise the
            // base has already written the title, and ToUpperIfConfigured rewrites that text in
            // place.
            if (Model != null)
                BigServiceTitleLabel.Text = UIConfig.ToUpperIfConfigured(BigServiceTitleLabel.Text);
        }
    }
}
