using System.Linq;
using System.Threading.Tasks;
using App.Platform.Utils;
using Xamarin.Forms;

namespace App.Platform.Droid.Utils
{
    /// <summary>
    /// Shows the alerts over the app's main page.
    /// </summary>
    public class ExtendedAlert : IExtendedAlert
    {
        private static Page Page => Xamarin.Forms.Application.Current.MainPage;

        /// <summary>
        /// A dialog with the text and up to three buttons (null ones are left out); completes with
        /// the label of the button tapped.
        /// </summary>
        public Task<string> DisplayAlert(string title, string text, string button0, string button1, string button2)
        {
            var buttons = new[] { button0, button1, button2 }.Where(b => b != null).ToArray();
            return Page.DisplayActionSheet(title + "\n" + text, null, null, buttons);
        }

        /// <summary>
        /// Completes with the text typed, or null when cancelled. The entry, when given, lends its
        /// placeholder, keyboard and current text.
        /// </summary>
        public Task<string> ShowEntryAlert(string title, string text, string okText, string cancel = null, Entry entry = null, bool isDestructive = false)
        {
            return Page.DisplayPromptAsync(title, text, okText, cancel, entry?.Placeholder, -1, entry?.Keyboard, entry?.Text ?? "");
        }
    }
}
