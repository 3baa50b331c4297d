using System.Windows.Input;

namespace App.Platform.Models
{
    /// <summary>
    /// One button of the bottom tab bar; the command gets the model itself as its parameter.
    /// </summary>
    public class TabItemModel
    {
        public string Title { get; set; }

        public string Icon { get; set; }

        public ICommand Command { get; set; }
    }
}
