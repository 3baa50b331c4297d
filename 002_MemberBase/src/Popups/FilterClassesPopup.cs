/*
 * Shows a list of filter rows under the navigation bar and counts how many differ from their
 * defaults. Each row is an expandable view built from a RollerEntryItem. SetupLayout must run
 * first, since it stores the defaults and change callback and creates the buttons and list that
 * Update fills. Update then builds rows from the given factories and refreshes the button text and
 * the clear button's visibility. Clear all resets every item to its default and notifies the
 * callback, while the show button recounts and closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Platform.Forms.Helpers;
using App.Platform.Forms.Popups;
using App.Platform.Ioc;
using Expandable;
using Member.Base.ViewModels.Views;
using Member.Base.Views.BottomToolbars;
using Xamarin.Forms;

namespace Member.Base.Popups
{
  [Provides(typeof(FilterClassesPopup))]
  public class FilterClassesPopup : BasePopup
  {
    protected Button ShowAllButton;
    protected Button ClearButton;
    protected StackLayout FiltersView;

    private List<ExpandableView> _filterItemViews;
    private RollerEntryItem[]    _items;
    private RollerEntryItem[]    _defaultItems;
    private Action               _changedCallback;

    /// <summary>
    /// Number of items whose current selection differs from the default at the same index, as
    /// computed by CheckFilters.
    /// </summary>
    public int AppliedFilters { get; private set; }

    public FilterClassesPopup() : base(false)
    {
    }

    public virtual void SetupLayout(Action changedCallback, RollerEntryItem[] defaultItems)
    {
      _changedCallback = changedCallback;
      _defaultItems    = defaultItems;
      
      PositionStyle = PopupStyle.UnderNavigationBar;

      RowDefinitions.Clear();
      ColumnDefinitions.Clear();
      Children.Clear();

      // Row 0 is 100 tall for the title and clear button, and row 1 takes the rest for the
      // scrolling list.
      RowDefinitions = new RowDefinitionCollection
      {
        new RowDefinition { Height = 100 },
        new RowDefinition { Height = GridLength.Star }
      };

      FiltersView = new StackLayout();
      FiltersView.SetStyleClass(nameof(FiltersView));

      var label = new Label {Text = "FILTER"};
      label.SetStyleClass("FilterLabel");

      ClearButton = new Button {IsVisible = false, Text = "CLEAR ALL", Command = new Command(ClearHandler)};
      ClearButton.SetStyleClass(nameof(ClearButton));

      ShowAllButton = new Button
      {
        CornerRadius = 20,
        Command      = new Command(OnCompleated)
      };
      ShowAllButton.SetStyleClass(nameof(ShowAllButton));

      Children.Add(label);
      Children.Add(ClearButton);
      Children.Add(
        new ScrollView {Content = FiltersView, Padding = new Thickness(0, 0, 0, 40)},
        0,
        1);
      // Added after the scroll view in the same cell, so it is layered above the list. The 40-unit
      // bottom padding gives the list extra room at its end.
      Children.Add(ShowAllButton, 0, 1);
    }

    public virtual void Update(List<Func<RollerEntryItem>> entryCreators)
    {
      // Each factory is called once per Update, producing fresh items sorted by SortPosition.
      // Index i must match _defaultItems[i], so defaults have to be supplied in that same sorted
      // order.
      _items = entryCreators.Select(i => i()).OrderBy(i => i.SortPosition).ToArray();

      _filterItemViews = new List<ExpandableView>();
      FiltersView.Children.Clear();

      foreach (var item in _items)
      {
        var filterLayout = item.ItemHeaderLayout();
        var filterExpandableView = new ExpandableView {PrimaryView = filterLayout};

        if (item.IsBoolValue)
        {
          // Boolean filters are handled from the header alone, so tapping never expands them and
          // no secondary template is set.
          filterExpandableView.IsTouchToExpandEnabled = false;
        }
        else
        {
          // Defers building the expanded content until it is needed, passing the expandable view
          // itself to the item's layout factory. A null ItemLayout yields no view.
          filterExpandableView.SecondaryViewTemplate = new DataTemplate(() => item.ItemLayout?.Invoke(filterExpandableView));
        }

        _filterItemViews.Add(filterExpandableView);
        FiltersView.Children.Add(filterExpandableView);
      }

      Update();
    }

    public void Update(int count = -1)
    {
      // Any negative count, including the default -1, shows "SHOW ALL CLASSES". A count of 0 or
      // more is shown as-is, e.g. 12 gives "SHOW 12 CLASSES".
      var suffix = count > -1 ? count.ToString() : "ALL";

      ShowAllButton.Text = $"SHOW {suffix} CLASSES";

      CheckFilters();

      ClearButton.IsVisible = AppliedFilters > 0;
    }

    #region Methods

    private void ClearHandler()
    {
      for (var i = 0; i < _filterItemViews.Count; i++)
      {
        // Loops over the view count, so _items and _defaultItems need at least as many entries, in
        // matching order.
        _items[i].SelectedValue = _defaultItems[i].SelectedValue;

        _items[i].HeaderLayoutUpdateRequested?.Invoke();

        // Multi-select elements carry their own IsSelected flags, so these are cleared as well as
        // SelectedValue.
        if (_items[i].IsMultiSelection)
        {
          _items[i].ItemsSource?.ForEach(element =>
          {
            if (element is RollerEntryItemValueViewModel model)
            {
              model.IsSelected = false;
            }
          });
        }

        _items[i].UpdateAction?.Invoke(_items[i].SelectedValues);
      }

      // Fires once for the whole reset, after every item has been updated.
      _changedCallback?.Invoke();
    }

    private async void OnCompleated()
    {
      CheckFilters();

      await Close(PopupResult.OK);
    }

    private void CheckFilters()
    {
      AppliedFilters = 0;
      
      // Before SetupLayout and the first Update have both run, the count stays 0.
      if(_defaultItems == null || _items == null)
        return;

      for (var i = 0; i < _defaultItems.Length; i++)
      {
        var defaultItem = _defaultItems[i];
        var currentItem = _items[i];

        if (defaultItem.IsBoolValue)
        {
          // Boolean filters compare unboxed values, e.g. default false and current true adds one.
          if ((bool) defaultItem.SelectedValue != (bool) currentItem.SelectedValue)
            AppliedFilters++;
        }
        else if (defaultItem.IsMultiSelection)
        {
          // Multi-select filters compare the names built from their selections. When neither item
          // has a NamesSelector, both sides are null and the filter never counts.
          var defaultSelectedNames = defaultItem.NamesSelector?.Invoke(defaultItem.SelectedValues);
          var newSelectedNames     = currentItem.NamesSelector?.Invoke(currentItem.SelectedValues);

          if (defaultSelectedNames != newSelectedNames)
            AppliedFilters++;
        }
        else
        {
          // Single-value filters compare the name of the selected value in the same way.
          var defaultNames    = defaultItem.NameSelector?.Invoke(defaultItem.SelectedValue);
          var newSelectedName = currentItem.NameSelector?.Invoke(currentItem.SelectedValue);

          if (defaultNames != newSelectedName)
            AppliedFilters++;
        }
      }
    }

    #endregion
  }
}
