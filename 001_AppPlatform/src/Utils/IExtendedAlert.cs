using System.Threading.Tasks;
using Xamarin.Forms;

namespace App.Platform.Utils
{
    /// <summary>
    /// Both alerts complete with a string rather than a bool or an index.
    /// </summary>
    public interface IExtendedAlert
    {
        /// <summary>
        /// Display the specified alert.
        /// </summary>
        /// <param name="title">Title.</param>
        /// <param name="text">Text.</param>
        /// <param name="button0">Button0.</param>
        /// <param name="button1">Button1.</param>
        /// <param name="button2">Button2.</param>
        Task<string> DisplayAlert(string title, string text, string button0, string button1, string button2);

        /// <summary>
        /// cancel and entry are optional, and isDestructive defaults to false.
        /// </summary>
        Task<string> ShowEntryAlert(string title, string text, string okText, string cancel = null, Entry entry = null, bool isDestructive = false);
    }
}
