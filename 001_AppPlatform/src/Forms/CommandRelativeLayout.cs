/*
 * Runs a bindable Command when the layout is tapped, through a tap gesture recognizer whose
 * command follows the layout's own Command property.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace App.Platform.Forms
{
    /// <summary>
    /// Relative layout that runs Command when tapped.
    /// </summary>
    public class CommandRelativeLayout : RelativeLayout
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CommandRelativeLayout));

        public CommandRelativeLayout()
        {
            var tap = new TapGestureRecognizer();
            // The binding's source is this layout, not its BindingContext, so setting or binding
            // Command later still reaches the recognizer; a null Command makes taps do nothing.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(Command), source: this));
            GestureRecognizers.Add(tap);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }
    }
}
