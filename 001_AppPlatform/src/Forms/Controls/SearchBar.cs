using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
    /// <summary>
    /// Search bar whose magnifier is the drawable named by SearchIcon.
    /// </summary>
    public class SearchBar : Xamarin.Forms.SearchBar
    {
        public static readonly BindableProperty SearchIconProperty =
            BindableProperty.Create(nameof(SearchIcon), typeof(string), typeof(SearchBar));

        public string SearchIcon
        {
            get => (string)GetValue(SearchIconProperty);
            set => SetValue(SearchIconProperty, value);
        }
    }
}
