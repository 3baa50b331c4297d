/*
 * Stack holding one label; with a command given, tapping the stack runs it with the stack itself
 * as parameter, so handlers can reach Label.
 */
using System.Windows.Input;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Helpers;
using Xamarin.Forms;

namespace Member.Base.Pages.Menu
{
    public class TitleLabelStack : StackLayout
    {
        public ExtendedLabel Label { get; }

        public TitleLabelStack(ExtendedLabel label, ICommand command = null)
        {
            if (command != null)
            {
                GestureRecognizers.Add(new TapGestureRecognizer { Command = command, CommandParameter = this });
            }
            this.Label = label;
            this.Children.Add(label);
        }
    }
}
