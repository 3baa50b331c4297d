/*
 * Base page that shows items either in a ListView or in a CollectionView, picked by the
 * UseCollectionView override, with the other control left null. Each cell comes from Resolver for
 * CellType and gets ListCellBindings. Data goes in through the ItemsSource setter, which records
 * NothingToShow and routes the items to the active control. A footer or empty view stacks the
 * activity indicator, the load-failed view and the nothing-to-show view, and the page-state
 * overrides make one of them visible. SetupEmptyView and SetupLayout use the controls made in
 * SetupControls, so those must exist first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using App.Platform.Forms;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Effects;
using App.Platform.Forms.Helpers;
using App.Platform.Forms.Pages;
using App.Platform.Ioc;
using App.Platform.Utils;
using Member.Base.Views;
using Xamarin.Forms;
using ListView = App.Platform.Forms.Controls.ListView;
using SearchBar = App.Platform.Forms.Controls.SearchBar;
using ViewCell = App.Platform.Forms.ViewCell;

namespace Member.Base.Pages
{
    /// <summary>
    /// Common implementation for all pages displaying list
    /// </summary>
    public class AsyncBaseListViewPageWithIntent<TIntent, CellType> : AsyncContentPageWithIntent<TIntent> where CellType : class 
    {
        /// <summary>
        /// Backing store for ItemsCollection; only filled in collection-view mode.
        /// </summary>
        private         ReorderedObservableCollection<object>       _itemsCollection;

        /// <summary>
        /// Read when each cell is created, so changing it later only affects cells built
        /// afterwards.
        /// </summary>
        protected       string[]            ListCellBindings;
        /// <summary>
        /// Holds the pending search timer; each keystroke replaces it.
        /// </summary>
        protected       MasterTimer         _searchTimer;
        
        /// <summary>
        /// Set while OnItemTapped is awaited for a ListView tap, so taps arriving meanwhile are
        /// dropped. Collection-view selections do not use it.
        /// </summary>
        protected       bool                doubleTapGuard = false;
        /// <summary>
        /// Set once OnPageLoaded runs and never reset in this class.
        /// </summary>
        protected       bool                pageLoaded = false;
        /// <summary>
        /// True when the last value given to ItemsSource was null or had no elements; OnPageLoaded
        /// reads it to choose which state view to show.
        /// </summary>
        protected       bool                NothingToShow = false;

        /// <summary>
        /// Choose by using the list view or the collection view
        /// </summary>
        public virtual  bool                UseCollectionView => false;

        public          SearchBar           SearchBar { get; set; }
        public          ListView            ListView { get; set; }
        public          CollectionView      CollectionList { get; set; }
        protected       StackLayout         ContentStackLayout { get; set; }
        protected       View                EmptyView { get; set; }
        protected       View                NothingToShowView { get; set; }
        
        /// <summary>
        /// Choose either the CollectionList or the ListView to get the item source.
        /// </summary>
        public ReorderedObservableCollection<object> ItemsCollection
        {
            get => (_itemsCollection);
            set => SetField(ref _itemsCollection, value);
        }

        /// <summary>
        /// Reads back from whichever control is active: ListView.ItemsSource, or ItemsCollection in
        /// collection mode.
        /// </summary>
        protected IEnumerable ItemsSource
        {
            get
            {
                if (UseCollectionView == false)
                {
                    return ListView.ItemsSource;
                }
                else
                {
                    return ItemsCollection;
                }
            }
            set
            {
                // OfType<object>() lets the non-generic IEnumerable be checked with Any(); both
                // null and an empty list set NothingToShow to true.
                NothingToShow = (value == null || value.OfType<object>().Any() == false);
                if (UseCollectionView == false)
                {
                    ListView.ItemsSource = value;
                }
                else
                {
                    // A null value becomes an empty collection, so the collection view never gets
                    // a null source. Each assignment builds a new collection rather than changing
                    // the old one.
                    ItemsCollection =
                        new ReorderedObservableCollection<object>((value != null ? value.OfType<object>() : null) ??
                                                                  new List<object>());
                }
            }
        }

        #region Setup

        protected override void SetupUI()
        {
            base.SetupUI();
            SetupListViewHeader();
            SetupEmptyView();
        }

        protected override void SetupControls()
        {
            base.SetupControls();

            SearchBar = new SearchBar();

            // Adds a scroll-disabling effect while the search bar has focus. The Unfocused handler
            // clears every effect on the list, not only this one.
            SearchBar.Focused += (sender, args) =>
            {
                CollectionList?.Effects.Add(new DisableScrollEffect());
            };
            
            SearchBar.Unfocused += (sender, args) =>
            {
                CollectionList?.Effects.Clear();
            };

            SearchBar.TextChanged += (sender, e) =>
            {
                // Disposing the pending timer before creating a new one means only the timer from
                // the latest keystroke should fire. Its callback moves SearchTriggered onto the UI
                // thread.
                _searchTimer?.Dispose();
                _searchTimer = new MasterTimer(async t =>
                {
                    Device.BeginInvokeOnMainThread(SearchTriggered);
                }, 800, -1);  
            };

            if (UseCollectionView == true)
            {
                // Selections are single-item, and MeasureAllItems sizes each item on its own, so
                // cells may differ in height.
                CollectionList = new CollectionView()
                {
                    SelectionMode = SelectionMode.Single,
                    ItemTemplate = new DataTemplate(() =>
                    {
                        CellType cell = Resolver.Resolve<CellType>();

                        if (cell is CollectionViewCell viewCell)
                        {
                            viewCell.SetBindings(ListCellBindings);
                        }
                        
                        return cell;
                    }),
                    RemainingItemsThreshold = 0, 
                    ItemSizingStrategy = ItemSizingStrategy.MeasureAllItems
                };

                // The bound path is named ItemsCollection, which matches the property the
                // ItemsSource setter assigns in this mode.
                CollectionList.SetBinding(ItemsView.ItemsSourceProperty, "ItemsCollection");
                CollectionList.SelectionChanged += CollectionListOnSelectionChanged;
            }
            else
            {
                ListView = new ListView(ListViewCachingStrategy.RecycleElement)
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    SeparatorVisibility = SeparatorVisibility.None,
                };

                ListView.ItemTapped += async (sender, e) =>
                {
                    if (doubleTapGuard == false)
                    {
                        doubleTapGuard = true;
                        await OnItemTapped(e.Item);
                        doubleTapGuard = false;
                    }
                };

                ListView.ItemTemplate = new DataTemplate(() =>
                {
                    CellType cell = Resolver.Resolve<CellType>();

                    // Only cells deriving from the platform ViewCell receive the bindings; any
                    // other CellType is returned as resolved.
                    if (cell is ViewCell viewCell)
                    {
                        viewCell.SetBindings(ListCellBindings);
                    }

                    return cell;
                });
            }

            NothingToShowView = new NothingToShowView();
        }

        /// <summary>
        /// Builds Content from scratch: the active list first, then BottomToolbar below it when one
        /// exists.
        /// </summary>
        protected override void SetupLayout()
        {
            ContentStackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
            };

            NavigableElementHelper.SetStyleClass(ContentStackLayout, "ContentStackLayout");

            if (UseCollectionView == true)
            {
                ContentStackLayout.Children.Add(CollectionList);
            }
            else
            {
                ContentStackLayout.Children.Add(ListView);
            }

            if (Device.RuntimePlatform == Device.iOS)
            {
                this.SizeChanged += BaseContentStackLayoutOnSizeChanged;
            }

            if (BottomToolbar != null)
            {
                ContentStackLayout.Children.Add(BottomToolbar);
            }

            this.Content = ContentStackLayout;
        }

        /// <summary>
        /// The list height is the layout height minus the heights of its siblings: a 700-high
        /// layout with a 60-high toolbar gives the list 640.
        /// </summary>
        protected virtual void BaseContentStackLayoutOnSizeChanged(object sender, EventArgs e)
        {
            // We need to set the CollectionList to share the rest of the space with others, to make sure the SearchBar
            // will be on the top
            Layout<View> layout = Content as Layout<View>;
            
            if (layout != null)
            {
                if (UseCollectionView == true)
                {
                    double topicOffset =
                        layout.Children.Sum(x =>
                            (x != CollectionList ? x.Height : 0));
                        
                    this.CollectionList.HeightRequest = layout.Height - topicOffset;
                }
                else
                {
                    double topicOffset =
                        layout.Children.Sum(x =>
                            (x != ListView ? x.Height : 0));
                        
                    this.ListView.HeightRequest = layout.Height - topicOffset;
                }
            }
        }

        #endregion
        
        #region Sub topics

        protected virtual void SetupListViewHeader()
        {
        }

        /// <summary>
        /// Only one child is made visible at a time by the state methods below. In collection mode
        /// this shows only when there are no items; as a ListView footer it sits below any rows.
        /// </summary>
        protected virtual void SetupEmptyView()
        {
            EmptyView = new StackLayout
            {
                Padding = new Thickness(0,0,0,1),
                Spacing = 0,
                Children =
                {
                    ActivityIndicator,
                    PageLoadFailedView,
                    NothingToShowView
                }
            };

            NavigableElementHelper.SetStyleClass(EmptyView, "CollectionListEmptyView");

            if (UseCollectionView == true)
            {
                CollectionList.EmptyView = EmptyView;
            }
            else
            {
                ListView.Footer = EmptyView;
            }
        }

        #endregion
        
        #region Page state sub topic

        /// <summary>
        /// When items are already shown, the method returns early, so a reload keeps the current
        /// list and shows no spinner. Setting ItemsSource to null marks NothingToShow true, so it
        /// is reset right after.
        /// </summary>
        protected override void SetupLoadingLayout()
        {
            if (ItemsSource?.OfType<object>().Any() == true)
            {
                return;
            }

            base.SetupLoadingLayout();
            ItemsSource = null;

            NothingToShow = false;
            ActivityIndicator.IsVisible = true;
            PageLoadFailedView.IsVisible = false;
            NothingToShowView.IsVisible = false;
        }

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();
            
            pageLoaded = true;
            
            if (NothingToShow == false)
            {
                ActivityIndicator.IsVisible = false;
                PageLoadFailedView.IsVisible = false;
                NothingToShowView.IsVisible = false;
            }
            else
            {
                ActivityIndicator.IsVisible = false;
                PageLoadFailedView.IsVisible = false;
                NothingToShowView.IsVisible = true;
            }
        }

        /// <summary>
        /// Clearing ItemsSource here also sets NothingToShow to true; only the failure view stays
        /// visible.
        /// </summary>
        protected override void OnPageFailed()
        {
            ItemsSource = null;
            ActivityIndicator.IsVisible = false;
            PageLoadFailedView.IsVisible = true;
            NothingToShowView.IsVisible = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Default does nothing and returns a completed task; subclasses override it to react to a
        /// tapped or selected item.
        /// </summary>
        protected virtual Task OnItemTapped(object item)
        {
            return (Task.FromResult(false));
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Reached from the debounced search timer on the UI thread.
        /// </summary>
        protected virtual void SearchTriggered()
        {
            SetIntent(Intent);
        }

        /// <summary>
        /// Acts only when exactly one item is selected, then clears the selection so tapping the
        /// same item again raises a new change. The change raised by that clearing has an empty
        /// selection and is ignored.
        /// </summary>
        protected async void CollectionListOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.CurrentSelection?.Count == 1)
            {
                await OnItemTapped(e.CurrentSelection.FirstOrDefault());
            }
            CollectionList.SelectedItem = null;
        }

        #endregion
    }
}
