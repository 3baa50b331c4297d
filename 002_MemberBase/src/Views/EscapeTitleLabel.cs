using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Member.Base.Views
{
    /// <summary>
    /// Title label of the Escape cells and pages; with ForceLineBreakOnSpace each word of the title
    /// goes on a line of its own.
    /// </summary>
    public class EscapeTitleLabel : Label
    {
        /// <summary>
        /// Read when the text is set, so it applies to every title set after the change.
        /// </summary>
        public static bool ForceLineBreakOnSpace { get; set; } = true;

        public EscapeTitleLabel()
        {
            StyleClass = new[] { "EscapeTitleLabel" };
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == TextProperty.PropertyName && ForceLineBreakOnSpace && Text?.Contains(' ') == true)
                Text = Text.Replace(' ', '\n');
        }
    }
}
