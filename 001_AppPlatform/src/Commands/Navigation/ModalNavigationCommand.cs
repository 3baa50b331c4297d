/*
 * Pushes one fixed page modally after giving it the command parameter as its intent through
 * SetIntent. CanExecute is always true, so callers must pass a parameter that can be cast to
 * TIntent.
 */
using System;
using System.Windows.Input;

using Xamarin.Forms;

using App.Platform;
using App.Platform.Ioc;
using App.Platform.Forms.Pages;
using App.Platform.Forms.Helpers;

namespace App.Platform.Commands.Navigation {
    public class ModalNavigationCommand<TIntent, TPage> : ICommand
            where TPage : Page, IAsyncPage<TIntent>
    { 
        protected TPage page;
        protected INavigation navigation;

        public bool Animated { get; set; } = true;

        public event EventHandler CanExecuteChanged = (a, b) => { };

        public ModalNavigationCommand(INavigation navigation, TPage page)  {
            this.page = page;
            this.navigation = navigation;
            CanExecuteChanged(this, new EventArgs());
        }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) {
            // A parameter of another type throws InvalidCastException here, and null casts only
            // when TIntent is a reference or nullable type.
            var intent = (TIntent)parameter;
            this.page.SetIntent(intent);
            // The push task is not awaited, so Execute returns before the modal page is shown.
            this.navigation.PushModalAsync(page, Animated);
        }
    }
}
