/*
 * Replaces the application's main page. Each run resolves a new TPage, gives it the parameter as
 * its intent, wraps it in a NavigationPage with no left bar button, and hands that to the resolved
 * Application's SetMainPage.
 */
using System;
using System.Windows.Input;

using App.Platform.Ioc;
using App.Platform.Forms;
using App.Platform.Forms.Pages;

namespace App.Platform.Commands.Navigation {
    public class RootNavigationCommand<TIntent, TPage> : ICommand 
        where TPage : ContentPage, IAsyncPage<TIntent>
    {
        public event EventHandler CanExecuteChanged = (a, b) => { };

        public RootNavigationCommand() {
            CanExecuteChanged(this, new EventArgs());
        }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) {
            var intent = (TIntent)parameter;

            // Resolver is asked for the page on every run, and the command keeps no reference to
            // it.
            var page   = Resolver.Resolve<TPage>();
            page.SetIntent(intent);
            
            var navigationPage = new NavigationPage(page, NavigationBarLeftButton.None);
            var app            = Resolver.Resolve<Application>();
            
            app.SetMainPage(navigationPage);
        }
    }
}
