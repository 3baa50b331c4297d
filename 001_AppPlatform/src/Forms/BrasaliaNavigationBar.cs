/*
 * Builds a 64-unit-high custom header as a three-column grid: back and menu tap images share the
 * left column, a title sits in the middle, and a toolbar stack spans the middle and right columns.
 * UpdateIcon picks which left button is visible by inspecting the app's main page and its
 * navigation stack, and UpdateStyle adds or removes the menu's active style class. Tapping back
 * calls the constructor's callback with true, and tapping menu toggles a flyout's IsPresented.
 */
using System;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Helpers;
using System.Collections.Generic;
using Xamarin.Forms;

namespace App.Platform.Forms
{
    public class BrasaliaNavigationBar : Grid
    {
        private TintImage _backButton;
        private TintImage _menuButton;
        private Label _titleLabel;
        private StackLayout _rightView;

        public string Title
        {
            get
            {
                return _titleLabel.Text;
            }
            set
            {
                _titleLabel.Text = value;
            }
        }

        /// <summary>
        /// Exposes the toolbar stack's live child list, so callers add or remove toolbar views
        /// directly through it.
        /// </summary>
        public IList<View> ToolbarElements
        {
            get
            {
                return _rightView.Children;
            }
        }

        public BrasaliaNavigationBar(Action<bool> backAction)
        {
            HeightRequest = 64;
            ColumnSpacing = 0;
            // The left and right columns are fixed at 64 units and the title column takes the
            // remaining width.
            this.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = 64},
                new ColumnDefinition { Width = GridLength.Star},
                new ColumnDefinition { Width = 64}
            };
            
            _backButton = new TintImage
            {
                IsVisible = false
            };
            _backButton.SetStyleClass("BrasaliaNavigationBarBack");
            
            _backButton.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    backAction?.Invoke(true);
                })
            });
            
            _menuButton = new TintImage
            {
                IsVisible = false
            };
            _menuButton.SetStyleClass("BrasaliaNavigationBarMenu");
            
            _menuButton.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(MenuClickedHandler)
            });
            
            _titleLabel = new Label();
            _titleLabel.SetStyleClass("BrasaliaNavigationBarTitle");
            
            _rightView = new StackLayout();
            _rightView.SetStyleClass("BrasaliaNavigationBarRightView");
            
            // Back and menu are both added at column 0, row 0, so they overlap and only their
            // IsVisible flags decide which one shows.
            this.Children.Add(_backButton);
            this.Children.Add(_menuButton);
            this.Children.Add(_titleLabel, 1, 0);
            // The toolbar starts in the title's column and spans two columns, so it overlaps the
            // title and reaches the right edge.
            this.Children.Add(_rightView, 1, 0);
            Grid.SetColumnSpan(_rightView, 2);
        }

        /// <summary>
        /// None hides both buttons; otherwise the main page decides. A NavigationPage root always
        /// hides the menu and shows back only with more than one page pushed. If the root is not a
        /// NavigationPage, Menu shows the menu. Any other value on a FlyoutPage whose Detail is a
        /// NavigationPage shows back for a stack of 2 or more pages and the menu for a stack of 1.
        /// In every other case visibility is left unchanged.
        /// </summary>
        public void UpdateIcon(NavigationBarLeftButton leftButton = NavigationBarLeftButton.None)
        {
            if (leftButton == NavigationBarLeftButton.None)
            {
                _menuButton.IsVisible = false;
                _backButton.IsVisible = false;
                return;
            }
            
            var page = Application.Instanse.MainPage;
            
            if (page is NavigationPage rootNavigationPage)
            {
                _menuButton.IsVisible = false;
                _backButton.IsVisible = rootNavigationPage.Navigation.NavigationStack.Count > 1;
            } 
            else if (leftButton == NavigationBarLeftButton.Menu)
            {
                _backButton.IsVisible = false;
                _menuButton.IsVisible = true;
            }
            else if (page is FlyoutPage flyoutPage 
                     && flyoutPage.Detail is NavigationPage navigationPage)
            {
                if (navigationPage.Navigation.NavigationStack.Count > 1)
                {
                    _backButton.IsVisible = true;
                    _menuButton.IsVisible = false;
                }
                else
                {
                    _backButton.IsVisible = false;
                    _menuButton.IsVisible = true;
                }
            }
        }

        public void UpdateStyle(bool isActive = false)
        {
            if (isActive)
            {
                _menuButton.AddStyleClass("BrasaliaNavigationBarMenuActive");
            }
            else
            {
                _menuButton.DeleteStyleClass("BrasaliaNavigationBarMenuActive");
            }
        }

        /// <summary>
        /// Has no effect unless the main page is a FlyoutPage.
        /// </summary>
        private void MenuClickedHandler()
        {
            if (Application.Instanse.MainPage is FlyoutPage flyoutPage)
            {
                flyoutPage.IsPresented = !flyoutPage.IsPresented;
            }
        }
    }
}
