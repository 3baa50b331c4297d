/*
 * Adds a bindable SeparatorVisibility setting to the Forms table view, stored through the bindable
 * property system so that bindings and styles can set it.
 */
using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
    /// <summary>
    /// Table view whose row dividers can be turned off.
    /// </summary>
    public class TableView : Xamarin.Forms.TableView
    {
        /// <summary>
        /// When unset, the value is SeparatorVisibility.Default.
        /// </summary>
        public static readonly BindableProperty SeparatorVisibilityProperty =
            BindableProperty.Create(nameof(SeparatorVisibility), typeof(SeparatorVisibility), typeof(TableView), SeparatorVisibility.Default);

        public SeparatorVisibility SeparatorVisibility
        {
            get => (SeparatorVisibility)GetValue(SeparatorVisibilityProperty);
            set => SetValue(SeparatorVisibilityProperty, value);
        }
    }
}
