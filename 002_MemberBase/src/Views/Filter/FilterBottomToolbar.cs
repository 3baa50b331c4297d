/*
 * Builds a tappable bottom toolbar with a filter icon, a label and a count badge, and opens the
 * filter popup from it. Callers chain the With... methods, and each one adds a factory to
 * EntryCreators instead of adding an entry. Build (first call only) and Update (every call) run
 * all factories and sort the new entries by SortPosition into _defaultItems. A tap passes those
 * entries and the factories to a resolved FilterClassesPopup and shows it on the top page. On OK
 * the badge shows the applied-filter count and Compleated fires. Until Build or Update has run,
 * the popup gets a null _defaultItems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Effects;
using App.Platform.Forms.Helpers;
using App.Platform.Ioc;
using App.Platform.Services.Navigation;
using App.Platform.Utils;
using Expandable;
using Brasalia.Core.Api.Models.Serialize.Location;
using Member.Base.Api;
using Member.Base.Api.Models.Serialize.Trainer;
using Member.Base.Popups;
using Member.Base.Services;
using Member.Base.ViewModels.Views;
using Member.Base.Views.BottomToolbars;
using Xamarin.Forms;
using Location = Brasalia.Core.Api.Models.Serialize.Location.Index;

namespace Member.Base.Views.Filter
{
	[Provides(typeof(FilterBottomToolbar))]
	public class FilterBottomToolbar: BaseBottomToolbar
	{
		/// <summary>
		/// Raised after every value tap or switch toggle in any filter section. Header views read
		/// it when they are built; tap commands read it when tapped.
		/// </summary>
		public Action ChangedCallback { get; set; }
		public Action Compleated { get; set; }
		/// <summary>
		/// Each factory returns a new entry on every call, so rebuilding or removing runs the
		/// caller's getters again.
		/// </summary>
		protected readonly List<Func<RollerEntryItem>> EntryCreators = new List<Func<RollerEntryItem>>();
		private RollerEntryItem[] _defaultItems;
		private bool _init;

		private ExtendedLabel _badge;
		private TintImage filterIcon;
		private Label filterName;

		private FilterClassesPopup _popup;
		
		protected MasterTimer SearchTimer;
		protected readonly Localization Localization;

		public FilterBottomToolbar()
		{
			Localization = Resolver.Resolve<Localization>();
			Effects.Add(new BorderEffect { HasShadow = true, BorderRadius = 20 });
			filterIcon = new TintImage { Source = "filter" };
			NavigableElementHelper.SetStyleClass(filterIcon, "FilterBottomToolbarIcon");
			filterName = new Label { Text = "FILTER" };
			NavigableElementHelper.SetStyleClass(filterName, "FilterBottomToolbarLabel");
			_badge = new ExtendedLabel { IsVisible = false };
			NavigableElementHelper.SetStyleClass(_badge, "FilterBottomToolbarBadge");

			Children.Add(filterIcon);
			Children.Add(filterName);
			Children.Add(_badge);

			GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(ClickedCommand) });
		}

		#region //Purpose: Removing default filters by id position

		// Logic: Remove all filters with provided position
		public void RemoveItemByPosition(int position)
		{
			// Runs every factory only to read SortPosition. ToArray takes a snapshot so the list
			// can be changed inside the loop, and Update then rebuilds the sorted entries.
			foreach (var entryItem in EntryCreators.Where(x => x.Invoke().SortPosition == position).ToArray())
				EntryCreators.Remove(entryItem);
			Update();
		}

		#endregion

		#region //Purpose: Filter by location func

		public FilterBottomToolbar WithLocations()
		{
			// The choice list is fixed here: NullLocation first, then All. Null items are dropped
			// when an entry is built, and Current is read again on each build.
			var locs = Resolver.Resolve<IRuntimeSettingsService>().Locations;

			List<Location> filters = new List<Location>() { locs.NullLocation };
			if (locs.All != null)
				filters.AddRange(locs.All);
			
			EntryCreators.Add(() =>
			{
				var entry = new RollerEntryItem<Location>()
				{
					Title = Localization.FilterBottomToolbarPopup.Location,
					SortPosition = 5,
					SelectedValue = locs.Current,
					SetItemsSource = filters.Where(x => (x != null)).ToList(),
					SetNameSelector = v => v?.Name?.ToUpper(),
					SetUpadateAction =
						obj => locs.Current = obj.FirstOrDefault()
				};

				// The header view puts its own Update on the entry's HeaderLayoutUpdateRequested,
				// so a tap in the list refreshes the header text.
				entry.ItemHeaderLayout = () => new FilterItemView(entry, ChangedCallback);
				entry.ItemLayout = itemView =>
				{
					var rootView = new StackLayout();
					BindableLayout.SetItemsSource(rootView, entry.ItemsSource);
					BindableLayout.SetItemTemplate(rootView, GetTemplateForSingle(entry, itemView));
					return rootView;
				};
				return entry;
			});
			return this;
		}
		#endregion

		#region //Purpose: Filter by Trainers

		/// <summary>
		/// The getter must set SortPosition and layouts itself; this only sets the title.
		/// </summary>
		public virtual FilterBottomToolbar WithTrainers(Func<RollerEntryItem<Api.Models.Serialize.Trainer.Index>> entryItemGetter, 
			Func<string, Task<List<Api.Models.Serialize.Trainer.Index>>> trainers)
		{
			EntryCreators.Add(() =>
			{
				var entry = entryItemGetter.Invoke();
				entry.Title = Localization.FilterBottomToolbarPopup.Trainer;
				return entry;
			});
			return this;
		}
		#endregion
		
		#region //Purpose: Filter by Activity And Fav

		public virtual FilterBottomToolbar WithActivityCategories(Func<RollerEntryItem> entryItemGetter)
		{
			EntryCreators.Add(() =>
			{
				var entry = entryItemGetter.Invoke();
				// Position 3 sorts this section before locations, which use 5.
				entry.SortPosition = 3;
				entry.ItemHeaderLayout = () => new FilterItemView(entry, ChangedCallback);
				entry.Title = this.Localization.FilterBottomToolbarPopup.ActivityCategory;
				entry.ItemLayout = itemView =>
				{
					var rootView = new StackLayout();
					BindableLayout.SetItemsSource(rootView, entry.ItemsSource);
					BindableLayout.SetItemTemplate(rootView, GetTemplateForSingle(entry, itemView));
					return rootView;
				};
				return entry;
			});
			return this;
		}
		#endregion

		#region //Purpose: Filter by Favours Locations

		public virtual FilterBottomToolbar WithFavourite(Func<RollerEntryItem> entryItemGetter)
		{
			EntryCreators.Add(() =>
			{
				var entry = entryItemGetter.Invoke();
				entry.ItemHeaderLayout = () => new FilterItemView(entry, ChangedCallback);
				entry.Title = Localization.FilterBottomToolbarPopup.Favourites;
				// Makes the header show an on/off switch instead of a list summary.
				entry.IsBoolValue = true;
				return entry;
			});

			return this;
		}
		#endregion

		#region //Generic filter implementation
		/// <summary>
		/// Adds a multi-select section with wrapped tiles. A null itemTemplate is replaced on the
		/// first factory run and kept by the lambda for later runs.
		/// </summary>
		public virtual FilterBottomToolbar WithValues<T>(Func<RollerEntryItem<T>> entryItemGetter, Func<View> itemTemplate = null) where T : class
		{
			EntryCreators.Add(() =>
			{
				var entry = entryItemGetter.Invoke();
				if (itemTemplate == null)
					itemTemplate = () => GetMultipleFilterItemView("WithValuesItemView");

				entry.SetNamesSelector = OnNamesSelector;
				entry.IsMultiSelection = true;
				entry.ItemHeaderLayout = () => new FilterItemView(entry, ChangedCallback);
				entry.ItemLayout = itemView =>
				{
					var rootView = new FlexLayout
					{ Wrap = FlexWrap.Wrap, AlignItems = FlexAlignItems.Start };
					// Centers the tiles only when the entry asks for center alignment; otherwise
					// they start at the left.
					if (entry.LayoutOptions?.Alignment == LayoutAlignment.Center)
						rootView.JustifyContent = FlexJustify.Center;

					BindableLayout.SetItemsSource(rootView, entry.ItemsSource);
					BindableLayout.SetItemTemplate(rootView,
						new DataTemplate(() =>
						{
							var valueView = itemTemplate?.Invoke();

							var tapGesture = new TapGestureRecognizer()
							{ Command = new Command<RollerEntryItemValueViewModel>(o =>
								{
									// The tile's selected flag always flips. Only inside an
									// ExpandableView is the change pushed to the entry, its update
									// action and the header.
									o.IsSelected = !o.IsSelected;
									if(itemView is ExpandableView)
									{
										entry.OnChangeSelectedValues(o);
										entry.UpdateAction?.Invoke(entry.SelectedValues);
										entry.HeaderLayoutUpdateRequested?.Invoke(); }
									ChangedCallback?.Invoke();
								})  };
							// Binding to "." makes the command parameter the tile's own bound
							// item, which the command casts to RollerEntryItemValueViewModel.
							tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
							valueView.GestureRecognizers.Add(tapGesture);
							return valueView;
						}));
					return rootView;
				};
				return entry;
			});
			return this;
		}

		public virtual FilterBottomToolbar WithValues(Func<RollerEntryItem<RollerEntryItemValueViewModel>> entryItemGetter,
			Func<string, Task<List<RollerEntryItemValueViewModel>>> itemSource)
		{
			return this;
		}

		#endregion

		#region //Purpose: Implementation for single value Binding Label name

		/// <summary>
		/// Single-select rows: a tap collapses the expander, stores the tapped item as
		/// SelectedValue and passes it to UpdateAction in a one-item list. Every row is a label
		/// bound to Name.
		/// </summary>
		protected DataTemplate GetTemplateForSingle(RollerEntryItem entry, View itemView)
		{
			return new DataTemplate(() =>
			{
				var tapGesture = new TapGestureRecognizer
				{
					Command = new Command(o =>
						{
							if (itemView is ExpandableView exp)
							{
								exp.IsExpanded = false;
								entry.SelectedValue = o;
								entry.UpdateAction?.Invoke(new List<object>() { entry.SelectedValue });
								entry.HeaderLayoutUpdateRequested?.Invoke();
							}
							ChangedCallback?.Invoke();
						})
				};
				tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
				var rootItemView = new ExtendedLabel();
				NavigableElementHelper.SetStyleClass(rootItemView, "LocationItemView");
				rootItemView.SetBinding(Label.TextProperty, "Name");
				rootItemView.GestureRecognizers.Add(tapGesture);
				return rootItemView;
			});
		}
		#endregion

		#region //Purpose: MultiSelect Implementation
		/// <summary>
		/// Items must be RollerEntryItemValueViewModel, or Cast throws. For "Yoga" and "Spin" this
		/// returns "Yoga, Spin". An empty selection gives an empty string, which the header shows
		/// as no selection.
		/// </summary>
		protected string OnNamesSelector(List<object> objects)
		{
			// get only values from items
			var values = objects.Cast<RollerEntryItemValueViewModel>().Select(x => x.Name);
			if (!values.Any())
				return string.Empty;

			return string.Join(", ", values);
		}

		private View GetMultipleFilterItemView
			(string styleClass = "WithValuesItemView")
		{
			var rootView = new Grid();

			var nameLabel = new ExtendedLabel();
			NavigableElementHelper.SetStyleClass(nameLabel, styleClass);
			nameLabel.SetBinding(Label.TextProperty, "Name");

			var arrow = new Image();
			NavigableElementHelper.SetStyleClass(arrow, "WithValuesItemViewArrow");
			rootView.Children.Add(nameLabel);
			rootView.Children.Add(arrow);
			// A relative basis of .9 gives each tile 90% of the line width.
			FlexLayout.SetBasis(rootView, new FlexBasis(.9f, true));
			return rootView;
		}
		#endregion

		#region //Purpose: Full Rebuilded class bottom toolbar with new filters
		/// <summary>
		/// Later calls do nothing, so filters added afterwards need Update.
		/// </summary>
		public void Build()
		{
			if (!_init)
			{
				_init = true;
				_defaultItems = EntryCreators.Select(i => i.Invoke()).OrderBy(i => i.SortPosition).ToArray();
			}
		}
		#endregion

		#region //Purpose: Rebuilding items from the entry creators
		public override void Update()
		{
			_defaultItems = EntryCreators.Select(i => i.Invoke()).OrderBy(i => i.SortPosition).ToArray();
		}
		#endregion

		#region //Purpose: Dynamic popup show and updating layout
		/// <summary>
		/// _popup is set only while the popup is open, so Update(object) forwards counts only
		/// during that time.
		/// </summary>
		private async void ClickedCommand()
		{
			_popup = Resolver.Resolve<FilterClassesPopup>();

			_popup.SetupLayout(ChangedCallback, _defaultItems);
			_popup.Update(EntryCreators);

			var navigation = Resolver.Resolve<INavigationService>();
			if (await _popup.Show(navigation.TopPage) == App.Platform.Forms.Popups.PopupResult.OK)
			{
				// Runs only when the popup closes with OK; a cancel leaves the badge unchanged.
				UpdateAppliedFilters(_popup.AppliedFilters);
				Compleated?.Invoke();
			}

			_popup = null;
		}
		#endregion

		#region //Purpose: Updating anything else
		/// <summary>
		/// Values that are not an int are ignored.
		/// </summary>
		public override void Update(object obj)
		{
			// something changed on popup,
			if (_popup != null)
				if (obj is int count)
					_popup.Update(count);
		}

		/// <summary>
		/// A count of 2 shows badge "2" and adds the black style classes. A count of 0 sets the
		/// text to "0" but hides the badge and removes those classes.
		/// </summary>
		private void UpdateAppliedFilters(int count)
		{
			_badge.Text = count.ToString();
			if (count > 0)
			{
				_badge.IsVisible = true;
				NavigableElementHelper.AddStyleClass(filterIcon, "FilterBottomToolbarIconBlack");
				NavigableElementHelper.AddStyleClass(filterName, "FilterBottomToolbarLabelBlack");

			}
			else
			{
				_badge.IsVisible = false;
				NavigableElementHelper.DeleteStyleClass(filterIcon, "FilterBottomToolbarIconBlack");
				NavigableElementHelper.DeleteStyleClass(filterName, "FilterBottomToolbarLabelBlack");
			}
		}
		#endregion
	}
}
