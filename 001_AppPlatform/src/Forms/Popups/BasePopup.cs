/*
 * Builds a popup as a grid laid over a page: an optional half-transparent black box spans all nine
 * cells, and a white stack layout sits in the centre cell. Show adds the popup to the page, runs
 * the load hooks and then waits on a task completion source, which Close completes after removing
 * the popup from its parent.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using App.Platform.Forms.Helpers;
using Xamarin.Forms;

namespace App.Platform.Forms.Popups
{
    /// <summary>
    /// A popup laid over the page: a dimmed overlay behind a content layout in the middle of a
    /// three by three grid. Show returns when the popup is closed, with the result it was closed
    /// with; a tap on the overlay cancels.
    /// </summary>
    public class BasePopup : Grid
    {
        protected View _overlayView;
        private TaskCompletionSource<PopupResult> _result;

        public View Content { get; set; }

        /// <summary>
        /// Works only while Content is a StackLayout; if Content is replaced with another kind of
        /// view, this cast throws.
        /// </summary>
        protected IList<View> ContentLayout => ((StackLayout)Content).Children;

        public PopupStyle PositionStyle { get; set; }

        public BasePopup(bool hasOverlay)
        {
            // The 20-unit side columns keep the content off the screen edges.
            ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = 20 },
                new ColumnDefinition { Width = GridLength.Star },
                new ColumnDefinition { Width = 20 }
            };
            // An auto-sized middle row between two equal star rows centres the content vertically.
            RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = GridLength.Star },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Star }
            };

            if (hasOverlay)
            {
                _overlayView = new BoxView { BackgroundColor = Color.FromRgba(0, 0, 0, 0.5) };
                // Command(Close) binds the parameterless overload, so a tap on the overlay closes
                // with Cancel.
                _overlayView.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(Close) });
                Children.Add(_overlayView);
                SetRowSpan(_overlayView, 3);
                SetColumnSpan(_overlayView, 3);
            }

            Content = new StackLayout { BackgroundColor = Color.White };
            Content.SetStyleClass("PopupContentLayout");
            Children.Add(Content, 1, 1);
        }

        public async Task<PopupResult> Show(Page page)
        {
            _result = new TaskCompletionSource<PopupResult>();
            ((Pages.ContentPage)page).AddView(this, PositionStyle);

            await LoadPopupAsync();
            OnPopupLoaded();

            return await _result.Task;
        }

        public void Close()
        {
            Close(PopupResult.Cancel);
        }

        public Task Close(PopupResult result)
        {
            (Parent as Layout<View>)?.Children.Remove(this);
            // TrySetResult lets a second close pass without throwing; before any Show, _result is
            // null and only the removal happens.
            _result?.TrySetResult(result);
            return Task.CompletedTask;
        }

        protected virtual Task LoadPopupAsync() => Task.CompletedTask;

        protected virtual void OnPopupLoaded()
        {
        }
    }
}
