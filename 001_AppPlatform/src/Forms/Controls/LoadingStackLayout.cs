/*
 * Swaps the layout's children for a spinner while IsLoading is true: the children are copied into
 * an array, the spinner is shown alone, and the copies are put back when the flag clears. WaitFor
 * sets the flag around an awaited task.
 */
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
    /// <summary>
    /// Stack layout that, while IsLoading is set, shows a spinner in place of its children.
    /// </summary>
    public class LoadingStackLayout : StackLayout
    {
        /// <summary>
        /// The callback runs only when the value actually changes, so setting true twice does not
        /// copy the spinner in as a child.
        /// </summary>
        public static readonly BindableProperty IsLoadingProperty =
            BindableProperty.Create(nameof(IsLoading), typeof(bool), typeof(LoadingStackLayout), false,
                                    propertyChanged: (b, o, n) => ((LoadingStackLayout)b).UpdateLoading((bool)n));

        private readonly ActivityIndicator _spinner = new ActivityIndicator { IsRunning = true };
        /// <summary>
        /// Starts empty; it is filled each time loading starts.
        /// </summary>
        private View[] _children = new View[0];

        public bool IsLoading
        {
            get => (bool)GetValue(IsLoadingProperty);
            set => SetValue(IsLoadingProperty, value);
        }

        /// <summary>
        /// Shows the spinner until the task ends, however it ends.
        /// </summary>
        public async Task WaitFor(Task task)
        {
            // One flag for all callers: with two overlapping WaitFor calls, the first to end
            // clears it while the second still runs.
            IsLoading = true;
            try
            {
                await task;
            }
            finally
            {
                // Runs on failure or cancellation too, and the task's exception still reaches the
                // caller.
                IsLoading = false;
            }
        }

        public async Task<T> WaitFor<T>(Task<T> task)
        {
            IsLoading = true;
            try
            {
                return await task;
            }
            finally
            {
                IsLoading = false;
            }
        }

        private void UpdateLoading(bool loading)
        {
            if (loading)
            {
                // Children added while loading go into Children beside the spinner and are dropped
                // here when loading ends, as only this copy is restored.
                _children = Children.ToArray();
                Children.Clear();
                Children.Add(_spinner);
            }
            else
            {
                Children.Clear();
                foreach (var child in _children)
                {
                    Children.Add(child);
                }
            }
        }
    }
}
