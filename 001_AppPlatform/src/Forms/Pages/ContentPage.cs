/*
 * Builds each derived page on its own grid: a custom navigation bar row sized 50 plus the top
 * safe-area inset, a star-sized content row and, when the navigation service has tabs and the page
 * allows it, a tab-bar row sized 50 plus the bottom inset. The native navigation bar is hidden,
 * and the Content setter puts the page's view into row 1 rather than replacing the grid. Popups
 * join the same grid through AddView, which picks their row span from a PopupStyle. The navigation
 * service resolved in the constructor supplies the bar color, the tab list and the pop used by the
 * back button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using App.Platform.Forms.Helpers;
using App.Platform.Forms.Popups;
using App.Platform.Ioc;
using App.Platform.Services.Navigation;
using App.Platform.Utils;
using App.Platform.Services.ResourceService;
using Xamarin.Forms;

namespace App.Platform.Forms.Pages
{
    public class ContentPage : Xamarin.Forms.ContentPage
    {
        public bool IsSwipeBackAllowed { get; set; } = true;
        private Grid _mainGrid;
        private BrasaliaNavigationBar _navigationBar;
        private BrasaliaNavigationTabBar _navigationTabBar;
        private View _content;

        protected readonly INavigationService NavigationService;
        /// <summary>
        /// The default ignores the action it is given, so nothing passed in runs until this public
        /// field is assigned a delegate that invokes it.
        /// </summary>
        public Action<Action> IOSAnimate = (x =>
        {

        });

        /// <summary>
        /// A no-op by default, like IOSHideKeyboard below; calling it does nothing until the field
        /// is reassigned.
        /// </summary>
        public Action IOSDisablePageGestureRecognizer = () =>
        {

        };

        public IList<View> ToolbarElements { get { return _navigationBar.ToolbarElements; } }

        public View Content
        {
            get { return _content; }
            set
            {
                _content = value;

                // Every child other than the two bars is removed, which also drops any popup added
                // through AddView; the list is built first so the children collection is not
                // changed while the loop enumerates it.
                List<View> viewsToRemove = new List<View>();

                foreach (var view in _mainGrid.Children)
                {
                    if (view != _navigationBar && view != _navigationTabBar)
                    {
                        viewsToRemove.Add(view);
                    }
                }

                foreach (var view in viewsToRemove)
                {
                    _mainGrid.Children.Remove(view);
                }

                // Column 0, row 1: the content row between the navigation bar and any tab bar.
                _mainGrid.Children.Add(_content, 0, 1);

                base.Content = _mainGrid;
            }
        }

        /// <summary>
        /// Hides the base Title; the setter writes both so the native title and the custom bar stay
        /// in step, while the getter reads the bar.
        /// </summary>
        public new string Title
        {
            get => _navigationBar.Title;
            set
            {
                base.Title = value;
                _navigationBar.Title = base.Title;
            }
        }

        /// <summary>
        /// Read from the constructor through SetTabBar, so an override runs before the derived
        /// constructor body and must not rely on fields that body sets.
        /// </summary>
        protected virtual bool IsBottomTabBarEnabled
        {
            get { return true; }
        }

        protected virtual NavigationBarLeftButton LeftButton
        {
            get { return NavigationBarLeftButton.Back; }
        }

        public Action IOSHideKeyboard = () =>
        {

        };

        public ContentPage()
        {
            BindingContext = this;

            NavigationService = Resolver.Resolve<INavigationService>();

            // The native bar is turned off; the custom bar in row 0 takes its place.
            SetValue(NavigationPage.BackButtonTitleProperty, "");
            SetValue(NavigationPage.HasNavigationBarProperty, false);

            AddStyleDictionary();

            var safeAreaInsets = Resolver.Resolve<IDevice>().SafeArea;

            // Row 0 is 50 plus the top inset, for example 50 + 44 = 94 with a 44-unit inset, and
            // the bar's top padding of that inset keeps its content below it.
            _mainGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition{Height = 50 + safeAreaInsets.Top},
                    new RowDefinition{Height = GridLength.Star}
                }
            };

            _navigationBar = new BrasaliaNavigationBar(OnBack)
            {
                Padding = new Thickness(0, safeAreaInsets.Top, 0, 0)
            };

            // A default color means none was configured, so the bar keeps its own background.
            if (!NavigationService.BarColor.IsDefault)
            {
                _navigationBar.BackgroundColor = NavigationService.BarColor;
            }

            _mainGrid.Children.Add(_navigationBar);

            SetTabBar();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        public virtual void UpdateView()
        {

        }

        /// <summary>
        /// Given to the navigation bar as its back callback; being async void, a failure from
        /// PopAsync cannot be awaited or caught by the caller.
        /// </summary>
        public virtual async void OnBack(bool animation = true)
        {
            await NavigationService.PopAsync(animation);
        }

        public float KeyboardHeight { get; set; }
        /// <summary>
        /// Static, so one value is shared by all pages.
        /// </summary>
        public static bool ShouldKeepScreenActive { get; set; }

        public virtual void OnKeyboardShown()
        {

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public void UpdateNavigationBar(NavigationBarLeftButton leftButton)
        {
            _navigationBar.UpdateIcon(leftButton);

            if (!NavigationService.BarColor.IsDefault)
            {
                _navigationBar.BackgroundColor = NavigationService.BarColor;
            }
        }

        public void HideNavigationBar()
        {
            // Collapses row 0 to zero height; the bar stays a child of the grid.
            _mainGrid.RowDefinitions.FirstOrDefault().Height = 0;
        }

        public void UpdateNavigationBarStyle(bool isActive = false)
        {
            _navigationBar.UpdateStyle(isActive);
        }

        public void SetTabBar()
        {
            // Each call that passes this check appends another row and another tab bar, padded by
            // the bottom inset.
            if (NavigationService.Tabs.Length > 0 && IsBottomTabBarEnabled)
            {
                var safeAreaInsets = Resolver.Resolve<IDevice>().SafeArea;

                _navigationTabBar = new BrasaliaNavigationTabBar
                {
                    Padding = new Thickness(0, 0, 0, safeAreaInsets.Bottom)
                };
                _navigationTabBar.SetButtons();

                _mainGrid.RowDefinitions.Add(new RowDefinition { Height = 50 + safeAreaInsets.Bottom });
                _mainGrid.Children.Add(_navigationTabBar, 0, 2);
            }
        }

        public void UpdateTabBar()
        {
            // Does nothing on pages built without a tab bar.
            _navigationTabBar?.SelectTabIndex();
        }

        public void AddView(View view, PopupStyle style)
        {
            // Span defaults to all rows; with three rows, Center spans content only, OverTabBar
            // spans navigation bar and content from row 0, and UnderNavigationBar spans content
            // and tab bar.
            if (_mainGrid.RowDefinitions != null && _mainGrid.RowDefinitions.Count > 1)
            {
                int rowSpan = _mainGrid.RowDefinitions.Count;
                switch (style)
                {
                    case PopupStyle.Center:
                        rowSpan = 1;
                        break;
                    case PopupStyle.OverTabBar:
                        rowSpan = 2;
                        break;
                    case PopupStyle.UnderNavigationBar:
                        rowSpan = _navigationTabBar != null ? 2 : 1;
                        break;
                    default:
                        _mainGrid.Children.Add(view);
                        break;
                }
                Grid.SetRowSpan(view, rowSpan);
            }
            if (_mainGrid.ColumnDefinitions != null && _mainGrid.ColumnDefinitions.Count > 1)
            {
                Grid.SetColumnSpan(view, _mainGrid.ColumnDefinitions.Count);
            }

            // The negative margin cancels the grid's and page's padding so the popup reaches the
            // page edges; left page padding 10 gives a left margin of -10.
            view.Margin = new Thickness(-_mainGrid.Padding.Left - Padding.Left, -_mainGrid.Padding.Top - Padding.Top, -_mainGrid.Padding.Right - Padding.Right, -_mainGrid.Padding.Bottom - Padding.Bottom);
            switch (style)
            {
                case PopupStyle.Center:
                    _mainGrid.Children.Add(view, 0, 1);
                    break;
                case PopupStyle.OverTabBar:
                    _mainGrid.Children.Add(view);
                    break;
                case PopupStyle.UnderNavigationBar:
                    _mainGrid.Children.Add(view, 0, 1);
                    break;
                default:
                    _mainGrid.Children.Add(view);
                    break;
            }
        }

        public void AddStyleDictionary()
        {
            Resolver.Resolve<IResourceDictionaryService>().ApplyStylesFromEmbedded(Resources, GetType());
        }

        void UpdateStyleDictionary()
        {
            Resources.Clear();
            AddStyleDictionary();
        }

        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Returns false and raises no PropertyChanged when the default comparer finds the
            // values equal; propertyName defaults to the calling property's name.
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();

            // Whenever the page gets a parent, the left button is reset from this page's
            // LeftButton, Back by default, and the service bar color reapplied.
            UpdateNavigationBar(LeftButton);
        }
    }
}
