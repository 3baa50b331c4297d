/*
 * Lays the given content out in a two-column grid and, on a left swipe, asks GetActionsView for an
 * actions view and places it in the second column; a right swipe or DismissActionView removes it.
 * A tap on the content calls ActionViewTapped.
 */
using System;
using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
    /// <summary>
    /// Shows its content, which opens on a tap; a swipe to the left reveals the actions view beside
    /// it, a swipe to the right hides it again.
    /// </summary>
    public class SwipeToView : ContentView
    {
        private readonly Grid _grid;
        /// <summary>
        /// Not null exactly while an actions view is shown, which stops a second left swipe from
        /// adding another.
        /// </summary>
        private View _actionView;

        /// <summary>
        /// Called on every reveal, so it builds a new view each time unless it returns a kept
        /// instance.
        /// </summary>
        public Func<View> GetActionsView { get; set; }

        public Action ActionViewTapped { get; set; }

        public SwipeToView(View content)
        {
            _grid = new Grid
            {
                ColumnSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            _grid.Children.Add(content);
            // The tap belongs to the content only, so taps on the actions view do not call
            // ActionViewTapped.
            content.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => ActionViewTapped?.Invoke())
            });

            // Swipes are recognised on the whole view, so swiping over the actions view also
            // works.
            var reveal = new SwipeGestureRecognizer { Direction = SwipeDirection.Left };
            reveal.Swiped += (sender, e) => ShowActionView();
            var dismiss = new SwipeGestureRecognizer { Direction = SwipeDirection.Right };
            dismiss.Swiped += (sender, e) => DismissActionView();
            GestureRecognizers.Add(reveal);
            GestureRecognizers.Add(dismiss);

            Content = _grid;
        }

        public void DismissActionView()
        {
            if (_actionView == null)
                return;

            _grid.Children.Remove(_actionView);
            _actionView = null;
        }

        private void ShowActionView()
        {
            if (_actionView != null)
                return;

            // With no factory or a null result nothing is shown, and the next left swipe asks
            // again.
            _actionView = GetActionsView?.Invoke();
            if (_actionView == null)
                return;

            // Column 1 is sized to the actions view, and the content's star column shrinks to make
            // room.
            _grid.Children.Add(_actionView, 1, 0);
        }
    }
}
