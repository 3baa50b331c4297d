/*
 * Builds a one-row grid of equal-width buttons from the navigation service's tabs and restyles
 * them to mark the current tab. SetButtons creates the buttons; SelectTabIndex only restyles them,
 * so it can be called again whenever the current tab changes, and before SetButtons it has no
 * buttons to restyle.
 */
using System;
using System.Collections.Generic;
using App.Platform.Forms.Helpers;
using App.Platform.Ioc;
using App.Platform.Services.Navigation;
using Xamarin.Forms;

namespace App.Platform.Forms
{
    /// <summary>
    /// Bottom bar with one button a tab of the navigation service; the current tab's button gets
    /// the selected style.
    /// </summary>
    public class BrasaliaNavigationTabBar : Grid
    {
        private readonly INavigationService _navigationService = Resolver.Resolve<INavigationService>();
        /// <summary>
        /// Buttons in tab order, so a button's index is also its tab index and grid column, which
        /// SelectTabIndex relies on.
        /// </summary>
        private readonly List<Button> _buttons = new List<Button>();

        public void SetButtons()
        {
            ColumnSpacing = 0;
            var tabs = _navigationService.Tabs;
            for (var i = 0; i < tabs.Length; i++)
            {
                var tab = tabs[i];
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                // CommandParameter is the tab itself, so the shared command learns which tab was
                // tapped; a null or empty Icon gives no image, any other value must be an absolute
                // URI.
                var button = new Button
                {
                    Text = tab.Title,
                    Command = tab.Command,
                    CommandParameter = tab,
                    ImageSource = string.IsNullOrEmpty(tab.Icon) ? null : ImageSource.FromUri(new Uri(tab.Icon))
                };
                Children.Add(button, i, 0);
                _buttons.Add(button);
            }

            // Marks the current tab straight away.
            SelectTabIndex();
        }

        public void SelectTabIndex()
        {
            for (var i = 0; i < _buttons.Count; i++)
            {
                // With CurrentTabIndex 1 and three tabs, only the middle button gets the selected
                // class.
                _buttons[i].SetStyleClass(i == _navigationService.CurrentTabIndex
                    ? "BrasaliaNavigationTabBarButtonSelected"
                    : "BrasaliaNavigationTabBarButton");
            }
        }
    }
}
