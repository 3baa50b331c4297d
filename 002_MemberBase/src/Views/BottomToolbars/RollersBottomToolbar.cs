/*
 * Builds a bottom bar of filter buttons from deferred entry creators. Each With* call adds a
 * lambda to _entryCreators and returns the toolbar for chaining; nothing is resolved until Build
 * runs, so each Build reads the current runtime settings and getters. Build runs every creator,
 * sorts the entries by SortPosition, fills in missing layout options and adds a Button per entry.
 * Each button either runs the entry's command, is styled as locked when there are fewer than two
 * choices, or opens a zero-opacity Picker whose selection is written back through the entry's
 * update action. Register entries with With* calls, then call Build or Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Member.Base.Views.BottomToolbars
{
    public class RollersBottomToolbar : BaseBottomToolbar
    {
        /// <summary>
        /// Each member is a separate bit, so filters can be combined; for example Locations | Tags
        /// is 1 | 32 = 33.
        /// </summary>
        [Flags]
        public enum BarFilters
        {
            None = 0,
            Locations = 1 << 0,
            Trainers = 1 << 1,
            Services = 1 << 2,
            ActivityCategories = 1 << 3,
            LinkedClients = 1 << 4,
            Tags = 1 << 5,
            Favourites = 1 << 6
        }

        /// <summary>
        /// Build orders entries by SortPosition, so registration order only matters between entries
        /// with equal positions. Nothing stops duplicates: calling WithTags twice adds two tag
        /// buttons.
        /// </summary>
        protected readonly List<Func<RollerEntryItem>> _entryCreators = new List<Func<RollerEntryItem>>();

        /// <summary>
        /// Becomes true after the first With* call, even if Build has not run yet.
        /// </summary>
        public bool HasEntries => _entryCreators.Any();

        public RollersBottomToolbar()
        {
        }

        #region Filter item builders

        public RollersBottomToolbar WithLocations(bool isLocked = false, Action onUpdate = null, Func<Brasalia.Core.Api.Models.Serialize.Location.Index, string> labelSelector = null, LayoutOptions? layoutOptions = null, bool isNullLocationAllowed = false)
        {
            _entryCreators.Add(() =>
            {
                // Resolved inside the creator, so every Build sees the current location state.
                var locations = App.Platform.Ioc.Resolver.Resolve<Services.IRuntimeSettingsService>().Locations;
                var entry = new RollerEntryItem<Brasalia.Core.Api.Models.Serialize.Location.Index>
                {
                    SortPosition = 0,
                    SelectedValue = locations.Current,
                    SetLabelSelector = labelSelector ?? (v => v?.NameCode),
                    LayoutOptions = layoutOptions
                };

                // When a null location is not allowed and the current location is the null
                // location, Current falls back to the user's home location, then the first known
                // location, then NullLocation if the list is empty or null.
                if (!isNullLocationAllowed && entry.SelectedValue == locations.NullLocation && locations.Current == locations.NullLocation)
                    locations.Current = locations.All?.FirstOrDefault(location => location.Id == App.Platform.Ioc.Resolver.Resolve<Services.IRuntimeSettingsService>().Session.CurrentUser.HomeLocationId) ?? locations.All?.FirstOrDefault() ?? locations.NullLocation;

                // A locked entry gets no command and no items, so the button has nothing to open.
                if (!isLocked)
                {
                    // In regioned mode the button navigates to the locations page instead of
                    // opening an inline picker.
                    if (UIConfig.IsRegionedLocationsBottomFilter)
                    {
                        entry.Command = new Commands.PushNavigationCommand<Pages.Trainers.LocationsPage>(Navigation);
                    }
                    else
                    {
                        var items = new List<Brasalia.Core.Api.Models.Serialize.Location.Index>();

                        if (locations.All != null)
                            items.AddRange(locations.All);

                        // The null option goes first only when there are at least two real
                        // locations. For example, 3 locations give 4 choices, while 1 location
                        // stays at 1 choice and the button is shown as locked.
                        if (items?.Count > 1 && isNullLocationAllowed)
                            items.Insert(0, locations.NullLocation);

                        entry.SetItemsSource = items.Where(x => x != null).ToList();
                        entry.SetNameSelector = v => v?.Name;
                        entry.NameSelectorBinding = nameof(Brasalia.Core.Api.Models.Serialize.Location.Index.Name);

                        // The picker selects a single value, so only the first selected value is
                        // applied before onUpdate is called.
                        entry.SetUpadateAction = v =>
                        {
                            locations.Current = v.FirstOrDefault();
                            onUpdate?.Invoke();
                        };
                    }
                }

                return entry;
            });

            return this;
        }

        /// <summary>
        /// Trainer selection is handled only by the given command, with no picker. getTrainer runs
        /// at each Build, and a null trainer is labelled with the localized "all" text.
        /// </summary>
        public RollersBottomToolbar WithTrainers(System.Windows.Input.ICommand command, Func<Api.Models.Serialize.Trainer.Index> getTrainer)
        {
            _entryCreators.Add(() =>
            {
                return new RollerEntryItem<Api.Models.Serialize.Trainer.Index>
                {
                    SortPosition = 1,
                    SelectedValue = getTrainer(),
                    SetLabelSelector = v => v?.Initials ?? App.Platform.Ioc.Resolver.Resolve<Localization>().SchedulePage.AllInst,
                    Command = command
                };
            });

            return this;
        }

        /// <summary>
        /// Same command-only pattern as WithTrainers, but labelled with the service's short name.
        /// </summary>
        public RollersBottomToolbar WithServices(System.Windows.Input.ICommand command, Func<Api.Models.Serialize.Service.Index> getService)
        {
            _entryCreators.Add(() =>
            {
                return new RollerEntryItem<Api.Models.Serialize.Service.Index>
                {
                    SortPosition = 2,
                    SelectedValue = getService(),
                    SetLabelSelector = v => v?.ShortName ?? App.Platform.Ioc.Resolver.Resolve<Localization>().SchedulePage.AllTypes,
                    Command = command
                };
            });

            return this;
        }

        /// <summary>
        /// Same command-only pattern, also using the localized "all types" text when the category
        /// is null.
        /// </summary>
        public RollersBottomToolbar WithActivityCategories(System.Windows.Input.ICommand command, Func<Api.Models.Serialize.ActivityCategory.Index> getActivityCategory)
        {
            _entryCreators.Add(() =>
            {
                return new RollerEntryItem<Api.Models.Serialize.ActivityCategory.Index>
                {
                    SortPosition = 3,
                    SelectedValue = getActivityCategory(),
                    SetLabelSelector = v => v?.ShortName ?? App.Platform.Ioc.Resolver.Resolve<Localization>().SchedulePage.AllTypes,
                    Command = command
                };
            });

            return this;
        }


        public RollersBottomToolbar WithLinkedClients(Action onUpdate = null)
        {
            _entryCreators.Add(() =>
            {
                var entry = new RollerEntryItem<Api.Models.Serialize.Client.Index>
                {
                    SortPosition = 4,
                    SelectedValue = App.Platform.Ioc.Resolver.Resolve<Services.IRuntimeSettingsService>().LinkedClients.Current
                };

                // A null LinkedClients.All leaves the items source null, which Build treats as
                // locked.
                entry.SetItemsSource = App.Platform.Ioc.Resolver.Resolve<Services.IRuntimeSettingsService>().LinkedClients.All?.Where(x => x != null).ToList();
                entry.SetNameSelector = v => v?.Name;
                entry.NameSelectorBinding = nameof(Api.Models.Serialize.Client.Index.Name);
                entry.SetLabelSelector = v => v?.Initials;
                entry.SetUpadateAction = v =>
                {
                    App.Platform.Ioc.Resolver.Resolve<Services.IRuntimeSettingsService>().LinkedClients.Current = v.FirstOrDefault();
                    onUpdate?.Invoke();
                };

                return entry;
            });

            return this;
        }

        /// <summary>
        /// Unlike linked clients, Tags.All is read without a null check before filtering.
        /// </summary>
        public RollersBottomToolbar WithTags(Action onUpdate = null)
        {
            _entryCreators.Add(() =>
            {
                return new RollerEntryItem<Api.Tags.CombinedTag>
                {
                    LayoutOptions = LayoutOptions.CenterAndExpand,
                    SortPosition = 5,
                    SelectedValue = App.Platform.Ioc.Resolver.Resolve<Services.IRuntimeSettingsService>().Tags.Current,
                    SetItemsSource = App.Platform.Ioc.Resolver.Resolve<Services.IRuntimeSettingsService>().Tags.All.Where(x => x != null).ToList(),
                    SetNameSelector = v => v?.Name,
                    NameSelectorBinding = nameof(Api.Tags.CombinedTag.Name),
                    SetLabelSelector = v => v?.Name,
                    SetUpadateAction = v =>
                    {
                        App.Platform.Ioc.Resolver.Resolve<Services.IRuntimeSettingsService>().Tags.Current = v.FirstOrDefault();
                        onUpdate?.Invoke();
                    }
                };
            });

            return this;
        }

        /// <summary>
        /// Uses sort position 0, the same as locations. Because OrderBy keeps the original order
        /// for equal keys, registration order decides which of the two comes first.
        /// </summary>
        public RollersBottomToolbar WithValues<T>(Func<List<T>> valuesGetter, Func<T> selectedGetter, string nullValueAlias, Action<T> onUpdate = null) where T : class
        {
            _entryCreators.Add(() =>
            {
                var entry = new RollerEntryItem<T>
                {
                    SortPosition = 0,
                    SelectedValue = selectedGetter?.Invoke()
                };

                entry.SetItemsSource = valuesGetter?.Invoke() ?? new List<T>();
                // A null value appears in the picker list as the localized "all options" text.
                entry.SetNameSelector = v => v?.ToString() ?? App.Platform.Ioc.Resolver.Resolve<Localization>().WorkoutPage.AllOptions;
                // Binding path "." binds each picker row to the item itself, so the row shows its
                // ToString text.
                entry.NameSelectorBinding = ".";
                // The button label is the upper-cased text, or nullValueAlias when the value is
                // null.
                entry.SetLabelSelector = v => v?.ToString()?.ToUpper() ?? nullValueAlias;
                entry.SetUpadateAction = v => onUpdate?.Invoke(v.FirstOrDefault());

                return entry;
            });

            return this;
        }

        /// <summary>
        /// Region entries sit last, at position 6. Selection is only forwarded to onUpdate and is
        /// not stored in runtime settings here.
        /// </summary>
        public RollersBottomToolbar WithRegions(Action<Api.Models.Serialize.Region.Index> onUpdate = null)
        {
            _entryCreators.Add(() =>
            {
                return new RollerEntryItem<Api.Models.Serialize.Region.Index>
                {
                    LayoutOptions = LayoutOptions.CenterAndExpand,
                    SortPosition = 6,
                    SelectedValue = App.Platform.Ioc.Resolver.Resolve<Services.IRuntimeSettingsService>().Locations.CurrentRegion,
                    SetItemsSource = App.Platform.Ioc.Resolver.Resolve<Services.IRuntimeSettingsService>().Locations.Regions.Where(x => x != null).ToList(),
                    SetNameSelector = v => v?.Name,
                    NameSelectorBinding = nameof(Api.Models.Serialize.Region.Index.Name),
                    SetLabelSelector = v => v?.Name?.ToUpper(),
                    SetUpadateAction = v => onUpdate?.Invoke(v.FirstOrDefault())
                };
            });

            return this;
        }
        #endregion

        /// <summary>
        /// Re-creates the underlying UI items
        /// </summary>
        public virtual RollersBottomToolbar Build()
        {
            // Clearing first lets Build run repeatedly without stacking duplicate controls.
            Children.Clear();

            // Running the creators here, rather than at registration, is what makes each rebuild
            // pick up fresh values.
            var items = _entryCreators.Select(i => i()).OrderBy(i => i.SortPosition).ToArray();

            if (items.Any())
            {
                // Last is assigned before First. With a single entry the item gets EndAndExpand,
                // and the following line then leaves it unchanged.
                items.Last().LayoutOptions = items.Last().LayoutOptions ?? LayoutOptions.EndAndExpand; // always defined
                items.First().LayoutOptions = items.First().LayoutOptions ?? LayoutOptions.StartAndExpand; // always defined

                // Entries between the first and last default to centred. With 4 entries, the two
                // middle ones get CenterAndExpand. With 1 or 2 entries this selects nothing,
                // because Take of zero or a negative count is empty.
                items.Skip(1).Take(items.Length - 2).ForEach(x => x.LayoutOptions = x.LayoutOptions ?? LayoutOptions.CenterAndExpand);
            }

            Grid itemsGrid = null;

			// Android Items Width Fix
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android && items.Length > 3)
            {
                itemsGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                itemsGrid.RowDefinitions.Add(new RowDefinition());
                itemsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                itemsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                itemsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                itemsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                Children.Add(itemsGrid);
            }

            foreach (var item in items)
            {
                // The picker is made invisible and nearly zero-width. It serves only as the
                // chooser that the button opens.
                var picker = new Xamarin.Forms.Picker
                {
                    WidthRequest = 1,
                    Margin = -1,
                    Opacity = 0
                };

                var button = new Xamarin.Forms.Button
                {
                    StyleClass = new[] { "RollersBottomToolbarButton" },
                    VerticalOptions = Xamarin.Forms.LayoutOptions.Center,
                    Text = item.LabelSelector?.Invoke(item.SelectedValue),
                    HorizontalOptions = item.LayoutOptions.GetValueOrDefault(),
                    WidthRequest = item.Width,
                    Command = item.Command
                };

                if (itemsGrid == null)
                    Children.Add(button);
                else
                {
                    button.HorizontalOptions = LayoutOptions.Center;
                    // The entry's index in the sorted array selects its grid column, and the
                    // button is centred within that column.
                    itemsGrid.Children.Add(button, items.IndexOf(item), 0);
                }

				if (item.Command != null)
				{
					button.Command = item.Command;
				}
				else if (item.ItemsSource == null || item.ItemsSource.Count <= 1)
				{
					button.StyleClass = new[] { "RollersBottomToolbarButton", "RollesBottomToolbarButtonLocked" };
					button.ClassId = "Locked";
				}
				else
				{
					// Focusing the picker opens its chooser. The focus call is marshalled to the
					// main thread.
					button.Command = new Xamarin.Forms.Command(() => Device.BeginInvokeOnMainThread(() => picker.Focus()));

					picker.Unfocused += (sender, e) =>
					{
						// The range check skips SelectedIndex -1 (nothing chosen) and any index
						// outside the list.
						if (picker.SelectedIndex >= 0 && picker.SelectedIndex < item.ItemsSource.Count)
						{
							object selected = item.ItemsSource[picker.SelectedIndex];

							// This is a reference comparison, so re-choosing the current value
							// does not relabel the button or call the update action.
							if (selected != item.SelectedValue)
							{
								item.SelectedValue = selected;
								button.Text = item.LabelSelector?.Invoke(item.SelectedValue);
								item.UpdateAction(item.SelectedValues);
							}
						}
					};

					// SelectedItem is set after ItemsSource so the current value is preselected.
					// The picker is added to the toolbar's Children even in grid mode.
					picker.ItemsSource = item.ItemsSource;
					picker.ItemDisplayBinding = new Xamarin.Forms.Binding(item.NameSelectorBinding);
					picker.SelectedItem = item.SelectedValue;
					Children.Add(picker);
				}
			}

            return this;
        }

        /// <summary>
        /// Update simply rebuilds, re-reading every creator.
        /// </summary>
        public override void Update() => Build();

        /// <summary>
        /// Removing the creators means a later Build produces an empty toolbar until new With*
        /// calls are made.
        /// </summary>
        public void Clear()
        {
            _entryCreators.Clear();
            Children.Clear();
        }
    }
}
