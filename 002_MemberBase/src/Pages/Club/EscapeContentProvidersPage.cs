/*
 * Shows content providers as a two-column grid of cells placed absolutely inside a scroll view.
 * The items still come from ListView.ItemsSource. The scroll view is hidden while loading and
 * shown again once loading is done. OnPageLoaded reuses existing cells by index, creates cells
 * only for new positions and hides leftovers, so loading again with fewer items keeps the surplus
 * cells in place but invisible. Cell size comes from the page width: fixed-height rectangles by
 * default, or squares when the static UseSquareCells is set.
 */
using App.Platform.Forms.Pages;
using App.Platform.Ioc;
using Member.Base.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Member.Base.Pages.Club
{
    public class EscapeContentProvidersPage : ContentProvidersPage
    {
        /// <summary>
        /// Static, so it switches cell shape for every instance at once.
        /// </summary>
        public static bool UseSquareCells = false;

        public AbsoluteLayout CollectionView { get; set; }

        public ScrollView ScrollView { get; set; }

        protected override void OnPageLoading()
        {
            base.OnPageLoading();

            ScrollView.IsVisible = false;
        }

        protected override void SetupControls()
        {
            base.SetupControls();

            CollectionView = new AbsoluteLayout
            {
                ClassId = "CollectionView"
            };

            ScrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = CollectionView
            };
        }

        protected virtual Size CalculateCellSize(double cellPadding)
        {
            // Example with a page width of 375 and padding 15: width = (375 − 15) / 2 − 15 = 165.
            // Height takes 18% of the main display width in pixels, capped at 135, so a 1080-pixel
            // display gives min(194, 135) = 135.
            if (!UseSquareCells)
                return new Size
                {
                    Width = ((Width - cellPadding) / 2) - cellPadding,
                    Height = System.Math.Min(
                        (int)(DeviceDisplay.MainDisplayInfo.Width * 0.18),
                        135
                    )
                };

            // Square variant: with the same numbers both sides are 165.
            return new Size
            {
                Width = ((Width - cellPadding) / 2) - cellPadding,
                Height = ((Width - cellPadding) / 2) - cellPadding
            };
        }

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();

            ScrollView.IsVisible = true;

            int numColumns = 2;

            double cellPadding = 15;

            var cellSize = CalculateCellSize(cellPadding);

            int currentColumn = 0;

            int currentRow = 0;

            int numUsedCells = 0;

            foreach (var item in ListView.ItemsSource)
            {
                // Wraps to the next row after two columns, so the third item lands at column 0,
                // row 1.
                if (currentColumn == numColumns)
                {
                    currentColumn = 0;

                    currentRow++;
                }

                EscapeContentProviderCell cell = null;

                // When the count is not greater than numUsedCells, no cell exists yet at this
                // index and one has to be created.
                if (CollectionView.Children.Count <= numUsedCells)
                {
                    cell = Resolver.Resolve<EscapeContentProviderCell>();
                    // The tap command forwards the cell's parameter to OnItemTapped. The returned
                    // task is not awaited.
                    cell.Command = new Command((obj) =>
                    {
                        OnItemTapped(obj);
                    });

                    // Position example with 165×135 cells: column 1, row 1 sits at x = 15 + 180 =
                    // 195 and y = 15 + 150 = 165.
                    CollectionView.Children.Add(
                                            cell,
                                            new Rectangle(
                                                cellPadding + (cellSize.Width + cellPadding) * currentColumn,
                                                cellPadding + (cellSize.Height + cellPadding) * currentRow,
                                                cellSize.Width,
                                                cellSize.Height
                                            ),
                                            AbsoluteLayoutFlags.None
                    );
                }
                else
                {
                    // A reused cell keeps the rectangle it got when it was created; only its
                    // visibility and model change.
                    cell = CollectionView.Children[numUsedCells] as EscapeContentProviderCell;

                    cell.IsVisible = true;
                }

                cell.OnModelUpdated(item);

                currentColumn++;

                numUsedCells++;
            }

            // Hides every cell past the last item instead of removing it, so it can be reused on
            // the next load.
            for (; numUsedCells < CollectionView.Children.Count; numUsedCells++)
            {
                var cell = CollectionView.Children[numUsedCells] as EscapeContentProviderCell;

                cell.IsVisible = false;
            }
        }

        /// <summary>
        /// Builds the page content without adding ListView itself, so items appear only in the
        /// absolute grid. The ActivityIndicator and PageLoadFailedView sit below the scroll view.
        /// </summary>
        protected override void SetupLayout()
        {
            // Page Layout
            ContentStackLayout = new StackLayout
            {
                Spacing = 0
            };

            ContentStackLayout.Children.Add(ScrollView);
            ContentStackLayout.Children.Add(ActivityIndicator);
            ContentStackLayout.Children.Add(PageLoadFailedView);

            if (BottomToolbar != null)
                ContentStackLayout.Children.Add(BottomToolbar);

            // The footer is added only when one is registered. The `as View` cast adds null if the
            // resolved footer is not a View.
            if (Resolver.IsRegistered<IEscapeContentProvidersPageFooter>())
                ContentStackLayout.Children.Add(Resolver.Resolve<IEscapeContentProvidersPageFooter>() as View);

            Content = ContentStackLayout;
        }
    }
}
