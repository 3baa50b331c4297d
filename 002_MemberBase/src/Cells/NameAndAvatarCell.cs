/*
 * Builds a horizontal row of a round avatar and a name entry that stretches over the remaining
 * width, and pushes the bindable Image string into the avatar's source. SetupUI creates both
 * controls, so setting Image or Placeholder only works after it has run; before that they throw on
 * a null control.
 */
using App.Platform.Forms.Controls;
using Xamarin.Forms;
using ViewCell = App.Platform.Forms.ViewCell;

namespace Member.Base.Cells
{
    /// <summary>
    /// Form cell with the member's round avatar beside an entry for the name; the page binds
    /// Image to the picture's URL and NameEntry to the name.
    /// </summary>
    public class NameAndAvatarCell : ViewCell
    {
        /// <summary>
        /// The changed callback copies each new string into AvatarImage.Source, where
        /// Xamarin.Forms' implicit string conversion turns it into an image source; it runs only
        /// when the new value differs from the old one.
        /// </summary>
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(
            nameof(Image), typeof(string), typeof(NameAndAvatarCell), null,
            propertyChanged: (bindable, oldValue, newValue) => ((NameAndAvatarCell)bindable).AvatarImage.Source = (string)newValue);

        public CircleImage AvatarImage { get; set; }

        public ExtendedEntry NameEntry { get; set; }

        public string Image
        {
            get => (string)GetValue(ImageProperty);
            set => SetValue(ImageProperty, value);
        }

        public string Placeholder
        {
            get => NameEntry.Placeholder;
            set => NameEntry.Placeholder = value;
        }

        protected override void SetupUI()
        {
            AvatarImage = new CircleImage { StyleClass = new[] { "NameAndAvatarCellStackLayoutImage" } };
            // FillAndExpand lets the entry take all the width the avatar leaves.
            NameEntry = new ExtendedEntry { StyleClass = new[] { "NameAndAvatarCellStackLayoutEntry" }, HorizontalOptions = LayoutOptions.FillAndExpand };

            View = new StackLayout
            {
                StyleClass = new[] { "NameAndAvatarCellStackLayout" },
                Orientation = StackOrientation.Horizontal,
                Children = { AvatarImage, NameEntry }
            };
        }
    }
}
