using Xamarin.Forms;

namespace App.Platform.Forms
{
    /// <summary>
    /// Shows a downloaded document from its local path; the platform renderer draws it.
    /// </summary>
    public class QuickLookView : View
    {
        public static readonly BindableProperty FilePathProperty =
            BindableProperty.Create(nameof(FilePath), typeof(string), typeof(QuickLookView));

        public string FilePath
        {
            get => (string)GetValue(FilePathProperty);
            set => SetValue(FilePathProperty, value);
        }
    }
}
