/*
 * Shows a bottom sheet of buttons over an overlay. ShowAsync rebuilds the sheet from Title and
 * Entries and slides it up. Pressing an entry runs that entry's command together with ApplyAsync,
 * while tapping the overlay runs CancelAsync. Both set _isHiding, so only the first of several
 * quick taps starts the slide-down in HideAsync, which hides the overlay and clears the flag.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using App.Platform.Commands;
using App.Platform.Extensions;
using App.Platform.Forms;
using Xamarin.Forms;

namespace Member.Base.Views
{
    public partial class Submenu : Overlay
    {
        /// <summary>
        /// Runs only on an overlay tap, never when an entry is chosen.
        /// </summary>
        private readonly System.Action _onCancelAction;

        /// <summary>
        /// Set while the hide animation runs, so repeated taps do not start it again.
        /// </summary>
        private bool _isHiding;

        public List<SubmenuItem> Entries { get; set; }

        protected StackLayout itemsLayout;
        public string Title { get; set; }

        public Submenu()
        {
            itemsLayout = new StackLayout { StyleClass = new[] { "SubmenuItemsLayout" }, VerticalOptions = LayoutOptions.End };
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(CancelAsync) });
        }

        public Submenu(System.Action onCancelAction) : this()
        {
            _onCancelAction = onCancelAction;
        }

        public async Task ShowAsync()
        {
            // The content is rebuilt on every call, so changes to Entries or Title appear on the
            // next ShowAsync.
            Children.Clear();
            itemsLayout.Children.Clear();
            Children.Add(itemsLayout);

            itemsLayout.Children.Add(new ContentView { StyleClass = new[] { "SubmenuTopSeparator" }, ClassId = "TopSeparator" });

            if (!string.IsNullOrEmpty(Title))
                itemsLayout.Children.Add(new Label { Text = Title });

            // Entries must be set before this call, since foreach over a null list throws. Each
            // button combines the entry command with ApplyAsync, so choosing an entry also closes
            // the sheet.
            foreach (var entry in Entries)
                itemsLayout.Children.Add(new Button
                {
                    StyleClass = new[] { entry.StyleClass },
                    Text = entry.Title,
                    Command = new CompositeCommand(entry.Command, new Command(ApplyAsync))
                });

            Show();

            // Forcing layout gives itemsLayout a measured Height, which the next line uses as the
            // starting offset.
            itemsLayout.ForceLayout();

            // The sheet starts shifted down by its own height, just out of its final place, and
            // slides up to 0 over 250 ms.
            itemsLayout.TranslationY = itemsLayout.Height;
            await itemsLayout.TranslateTo(0, 0, 250);
        }

        protected async void ApplyAsync()
        {
            if (_isHiding)
                return;

            _isHiding = true;

            await HideAsync();
        }

        protected async void CancelAsync()
        {
            if (_isHiding)
                return;

            _isHiding = true;

            _onCancelAction?.Invoke();

            await HideAsync();
        }

        protected async Task HideAsync()
        {
            await itemsLayout.TranslateTo(0, itemsLayout.Height, 250);
            Hide();
            // Cleared only after the slide-down and Hide, so the sheet can be shown and closed
            // again.
            _isHiding = false;
        }

        public class SubmenuItem
        {
            public string Title { get; set; }

            public ICommand Command { get; set; }

            public string StyleClass { get; set; }
        }
    }
}
