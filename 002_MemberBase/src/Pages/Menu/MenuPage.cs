/*
 * Builds the side menu. Subclasses fill ItemsList in SetupMenuItems, each item is drawn by a
 * tappable template inside MainList, and an optional version label sits beneath. Tapping marks
 * that entry as the only selected one and runs its Command, which navigates to a detail page or
 * opens a submenu overlay. The protected Setup helpers build common entries from runtime settings
 * and the session, return null when there is nothing to show, and turn a one-entry group into a
 * direct command. Category callbacks store the chosen service category in shared runtime settings
 * instead of on the page.
 */
using App.Platform.Ioc;
using App.Platform.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using App.Platform.Forms.Helpers;
using App.Platform.Services;
using Member.Base.Api.Models.MobileApplications.Settings;
using Member.Base.Api.Models.Serialize.MobileApplicationSection;
using Member.Base.Api.Models.Serialize.MobileApplicationWorkout;
using Member.Base.Cells;
using Member.Base.Pages.Announcement;
using Member.Base.Pages.Schedule;
using Member.Base.Pages.Stopwatch;
using Member.Base.Pages.Workouts;
using Member.Base.Services;
using Member.Base.Services.SettingsService;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ContentPage = App.Platform.Forms.Pages.ContentPage;
using FastImage = FFImageLoading.Forms.CachedImage;
using System;
using System.Linq.Expressions;
using Member.Base.Api;
using Member.Base.Commands;
using Member.Base.Pages.Shop;
using Xamarin.Essentials;
using Application = App.Platform.Forms.Application;
using Device = Xamarin.Forms.Device;
using XamarinApp = App.Platform.Forms.Application;
using Member.Base.Pages.ServicePackage;
using Action = System.Action;
using static Member.Base.Api.Models.ContentProviderCategories.Index.Request;
using Member.Base.Api.Models.Serialize.Club;
using Member.Base.Api.Models.Serialize.ServiceCategory;

namespace Member.Base.Pages.Menu
{
    [Provides(typeof(MenuPage))]
    public class MenuPage : AsyncContentPage
    {
        public StackLayout MainList { get; set; }
        public Label VersionLabel { get; set; }
        /// <summary>
        /// A plain List, not an observable collection, so it must be complete before SetupControls
        /// binds it; the layout does not pick up later additions.
        /// </summary>
        public List<Item> ItemsList { get; set; } = new List<Item>();
        
        protected override bool IsBottomTabBarEnabled => false;
        
        public MenuPage()
        {
            Title = "Menu";

            HideNavigationBar();

            if (Device.RuntimePlatform == Device.iOS)
            {
                IconImageSource = "menu_button";
            }
        }

        protected override void SetupControls()
        {
            MainList = new StackLayout();
            MainList.SetStyleClass("MainListView");

            // Must run before the items source is bound below, since SetupMenuItems is where
            // subclasses add entries to ItemsList.
            SetupMenuItems();
            
            var itemsTemplate = new DataTemplate(() => { return GetItemView(); });

            BindableLayout.SetItemTemplate(MainList, itemsTemplate);
            BindableLayout.SetItemsSource(MainList, ItemsList);

            // The label exists only when ShowVersion is true, and SetupLayout checks the same flag
            // before adding it, so both calls must agree.
            if (ShowVersion())
            {
                VersionLabel = new Label
                {
                    StyleClass = new[] { "Version" },
                    Text = string.Format(Localization.MenuPage.VersionLabelFormat,  Resolver.Resolve<IConfiguration>().Version)
                };

                var configuration = Resolver.Resolve<IConfiguration>();
                var baseUrl = configuration.BaseUrl;

                // A base URL containing either marker gets " - DEMO" appended to the version text.
                if (baseUrl.Contains("staging") || baseUrl.Contains("ngrok"))
                {
                    VersionLabel.Text += " - DEMO";
                }
            }
        }

        /// <summary>
        /// Builds one row: a styled box, a label bound to the item's Title, and a tap recognizer
        /// whose parameter is the row's binding context.
        /// </summary>
        private View GetItemView()
        {
            var outerStack = new StackLayout();
            outerStack.SetStyleClass("ItemContainer");
            
            var label = new Label();
            label.SetStyleClass("ItemTitle");
            
            label.SetBinding(Label.TextProperty, "Title");

            var boxView = new BoxView();
            boxView.SetStyleClass("ItemBoxView");

            var tapGesture = new TapGestureRecognizer();
            // "." binds the whole binding context, so the command receives this row's Item.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            
            // Clears every entry first so at most one item in ItemsList is selected, then runs the
            // tapped item's command with a null parameter.
            tapGesture.Command = new Command(o =>
            {
                if (o is Item item)
                {
                    foreach (var i in ItemsList)
                    {
                        i.IsSelected = false;
                    }
                    
                    item.IsSelected = true;
                    
                    item.Command.Execute(null);
                }
            });
            
            outerStack.Children.Add(boxView);
            outerStack.Children.Add(label);
            outerStack.GestureRecognizers.Add(tapGesture);
            
            return outerStack;
        }

        protected override void SetupLayout()
        {
            var mainLayout = new StackLayout();

            mainLayout.Children.Add(MainList);

            // Content is assigned first, and the cast below relies on it still being this
            // StackLayout.
            Content = mainLayout;

            if (ShowVersion())
            {
                ((StackLayout)Content).Children.Add(new StackLayout
                {
                    ClassId = "Version",
                    Children = { VersionLabel }
                });
            }
        }

        protected virtual void SetupMenuItems()
        {
        }

        /// <summary>
        /// Override to return false and drop the version label.
        /// </summary>
        protected virtual bool ShowVersion() => true;
        
        /// <summary>
        /// Returns null when settings have no sections or the section has no categories. With
        /// exactly one category and useSubmenuItemOnly false, returns a direct PageItem. Otherwise
        /// returns a SubmenuItem with one entry per category. Example: three categories give a
        /// three-entry submenu titled by NameInMemberApp; with useSubmenuItemOnly true, even one
        /// category gives a one-entry submenu.
        /// </summary>
        protected Item PageItemWithServiceCategories<TPage>(Section section, string title, bool useSubmenuItemOnly = false) where TPage : Page
        {
            Item item = null;

            var sections = Resolver.Resolve<IRuntimeSettingsService>().AppSettings.Sections;

            if (sections != null)
            {
                // Only the first section matching the requested value is used.
                var serviceCategories = sections.FirstOrDefault(x => x.Section == section)?.ServiceCategories;

                if (serviceCategories?.Count > 0)
                {
                    if (serviceCategories.Count == 1 && !useSubmenuItemOnly)
                    {
                        var serviceCategory = serviceCategories.First();

                        return new PageItem<TPage>(page =>
                        {
                            // Makes the single category current when the callback runs; the page
                            // argument is not used.
                            Resolver.Resolve<IRuntimeSettingsService>().ServiceCategories.Current = serviceCategory;
                        })
                        {
                            Title = title
                        };

                    }

                    item = new SubmenuItem(MenuCell.RestorePreviousState)
                    {
                        Title = title,
                        Entries = serviceCategories.Select(x => new Views.Submenu.SubmenuItem
                        {
                            Title = x.NameInMemberApp,
                            Command = new DetailNavigationCommand<TPage>(page =>
                            {
                                // Each entry captures its own category x, so the tapped entry
                                // decides which category becomes current.
                                Resolver.Resolve<IRuntimeSettingsService>().ServiceCategories.Current = x;
                            })
                        }).ToList()
                    };
                }
                else
                {
                    return null;
                }
            }


            return item;
        }

        /// <summary>
        /// Builds up to three entries: workouts, media files and stopwatch. Each shows unless its
        /// setting exists with Visible false, so a missing Workouts list or button setting counts
        /// as visible.
        /// </summary>
        protected virtual SubmenuItem SetupMyDevelopmentItem()
        {
            var entries = new List<Views.Submenu.SubmenuItem>();
            
            var appSettings = Resolver.Resolve<IRuntimeSettingsService>().AppSettings;
            var httpSession = Resolver.Resolve<IRuntimeSettingsService>().Session;
            
            // Takes the first setting for each button kind; null list elements fail the x?.
            // comparison and are skipped.
            var workoutsButton = appSettings.Workouts?.Where(x => x?.Button == Api.Models.Serialize.MobileApplicationWorkout.Button.Workouts)
                .FirstOrDefault();
            var mediaFileButton = appSettings.Workouts?.Where(x => x?.Button == Api.Models.Serialize.MobileApplicationWorkout.Button.MediaFiles)
                .FirstOrDefault();
            var stopwatchButton = appSettings.Workouts?.Where(x => x?.Button == Api.Models.Serialize.MobileApplicationWorkout.Button.Stopwatch)
                .FirstOrDefault();
            
            if (workoutsButton?.Visible ?? true)
            {
                entries.Add(new Views.Submenu.SubmenuItem
                {
                Title = Localization.WorkoutsPage.Title,
                Command = new DetailNavigationCommand<WorkoutCategoriesPage>(page =>
                {
                    // The intent carries the current club id, or -1 without club settings, and the
                    // configured button title, which may be null.
                    var intent = new Lookup()
                    {
                        Id = httpSession.CurrentClubSettings?.Id ?? -1,
                        Title = workoutsButton?.Title
                    };

                    page.SetIntent(intent);
                })
            });
            }

            if (mediaFileButton?.Visible ?? true)
            {
                entries.Add(new Views.Submenu.SubmenuItem
                {
                Title = Localization.AnnouncementsPage.Title,
                Command = new DetailNavigationCommand<AnnouncementCategoriesPage>(page =>
                {
                    page.SetIntent(new Lookup() {Id = -1, Title = mediaFileButton?.Title});
                })
            });
            }


            if (stopwatchButton?.Visible ?? true)
            {
                entries.Add(new Views.Submenu.SubmenuItem
                {
                Title = Localization.StopwatchPage.Title,
                Command = new DetailNavigationCommand<StopwatchPage>()
            });
            }

            // Callers get null when no entry is visible.
            if (!entries.Any())
            {
                return null;
            }

            // A single entry collapses to a direct item. The object initializer replaces the
            // overlay command set by the constructor with the entry's command, so a tap navigates
            // at once. Example: only the stopwatch visible gives a stopwatch item.
            if (entries.Count == 1)
            {
                return new SubmenuItem(MenuCell.RestorePreviousState)
                {
                    Title = entries.First().Title,
                    Command =  entries.First().Command,
                };
            }
            
            return new SubmenuItem(MenuCell.RestorePreviousState)
            {
                Title = Localization.MenuPage.MyDevelopmentButton,
                Entries = entries
            };
            
        }
        
        /// <summary>
        /// Maps each session product type to a shop entry. Null ProductTypes gives null, unmatched
        /// values are ignored, and a repeated type adds a repeated entry.
        /// </summary>
        protected SubmenuItem SetupShoptem()
        {
            // Built with the parameterless constructor, so its overlay gets no cancel action.
            var submenuItem = new SubmenuItem
            {
                Title = Localization.ShopCategoriesPage.Title,
                Entries = new List<Views.Submenu.SubmenuItem>()
            };
            
            var httpSession = Resolver.Resolve<IRuntimeSettingsService>().Session;
            
            if (httpSession.ProductTypes == null)
            {
                return null;
            }
            
            foreach (var type in httpSession.ProductTypes)
            {
                switch (type)
                {
                    case UnifiedFiltersHash.TypeEnum.Program:
                        submenuItem.Entries.Add(new Views.Submenu.SubmenuItem
                        {
                            Title = Localization.ShopCategoriesPage.TitleProgram,
                            Command = GetShopNavigationCommand(
                                Localization.ShopCategoriesPage.TitleProgram,
                                UnifiedFiltersHash.TypeEnum.Program
                            )
                        });
                        break;
                    case UnifiedFiltersHash.TypeEnum.Workout:
                        submenuItem.Entries.Add(new Views.Submenu.SubmenuItem
                        {
                            Title = Localization.ShopCategoriesPage.TitleWorkout,
                            Command = GetShopNavigationCommand(
                                Localization.ShopCategoriesPage.TitleWorkout,  
                                UnifiedFiltersHash.TypeEnum.Workout
                            )
                        });
                        break;
                    case UnifiedFiltersHash.TypeEnum.Merchandise:
                        submenuItem.Entries.Add(new Views.Submenu.SubmenuItem
                        {
                            Title = Localization.ShopCategoriesPage.TitleMerchandise,
                            Command = GetShopNavigationCommand(
                                Localization.ShopCategoriesPage.TitleMerchandise,
                                UnifiedFiltersHash.TypeEnum.Merchandise
                            )
                        });
                        break;
                    case UnifiedFiltersHash.TypeEnum.Video:
                        submenuItem.Entries.Add(new Views.Submenu.SubmenuItem
                        {
                            Title = Localization.ShopCategoriesPage.TitleVideo,
                            Command = GetShopNavigationCommand(
                                Localization.ShopCategoriesPage.TitleVideo,
                                UnifiedFiltersHash.TypeEnum.Video
                            )
                        });
                        break;
                }
            }

            if (!submenuItem.Entries.Any())
            {
                return null;
            }

            // Same collapsing rule as the development item: one entry becomes an item whose
            // Command navigates directly.
            if (submenuItem.Entries.Count == 1)
            {
                return new SubmenuItem
                {
                    Title = submenuItem.Title,
                    Command = submenuItem.Entries.First().Command,
                };
            }
            
            return submenuItem;
        }
        
        /// <summary>
        /// With useSubmenuItemOnly set, the helper returns a SubmenuItem or null, so the
        /// my-schedule entry is appended or stands alone. Example: two timetable categories give a
        /// three-entry submenu; none give a direct my-schedule page.
        /// </summary>
        protected virtual Item SetupBookingItem()
        {
            var scheduleItem = PageItemWithServiceCategories<ClubSchedulePage>(
                Section.Timetable,
                Localization.SchedulePage.ClubScheduleTitle,
                useSubmenuItemOnly: true
            );

            if (scheduleItem is SubmenuItem submenuItem)
            {
                submenuItem.Entries.Add(new Views.Submenu.SubmenuItem
                {
                    Title = Localization.SchedulePage.MyScheduleTitle,
                    Command = new DetailNavigationCommand<MySchedulePage>()
                });
            }
            else
            {
                scheduleItem = new PageItem<MySchedulePage>()
                {
                    Title = Localization.SchedulePage.MyScheduleTitle,
                };
            }

            return scheduleItem;
        }
        
        protected virtual Item SetupProductItem()
        {
            var pagesItem = PageItemWithServiceCategories<ServicePackagesPage>(
                Section.Products,
                Localization.ServicePackagesPage.Title,
                useSubmenuItemOnly: true
            );
            
            // Null without club settings in the session, which leaves out the top-up entry.
            var walletSettings = Resolver.Resolve<IRuntimeSettingsService>().Session.CurrentClubSettings?.WalletSettings;

            var submenus = new List<Views.Submenu.SubmenuItem>
            {
                new Views.Submenu.SubmenuItem
                {
                    Title = Localization.ClientServicePackagesPage.Title,
                    Command = new DetailNavigationCommand<ClientServicePackagesPage>()
                }
            };
            
            // Only an explicit true adds the top-up entry, titled with the pattern filled by the
            // wallet name.
            if (walletSettings?.WalletEnabled == true)
            {
                submenus.Add(new Views.Submenu.SubmenuItem
                {
                    Title = string.Format(Localization.ServicePackagesPage.TopupPattern, walletSettings.WalletName),
                    Command = new DetailNavigationCommand<ServicePackagesPage>(
                        page =>
                        {
                            page.IsTopups = true;
                        })
                });
            }

            // Example: two categories with the wallet on give four entries. No categories with the
            // wallet off give a direct client-packages page. No categories with the wallet on give
            // a two-entry submenu.
            if (pagesItem is SubmenuItem submenuItem)
            {
                submenuItem.Entries.AddRange(submenus);
            }
            else if (submenus.Count == 1)
            {
                pagesItem = new PageItem<ClientServicePackagesPage>()
                {
                    Title = Localization.ClientServicePackagesPage.Title,
                };
            } 
            else
            {
                pagesItem = new SubmenuItem(MenuCell.RestorePreviousState)
                {
                    Title = Localization.ServicePackagesPage.Title,
                    Entries = submenus
                };
            }
            
            return pagesItem;
            
        }

        /// <summary>
        /// The callback sets the shop page's title, product type and the shared shop intent.
        /// </summary>
        private ICommand GetShopNavigationCommand(
            string title,
            UnifiedFiltersHash.TypeEnum type)
        {
            return new DetailNavigationCommand<ShopCategoriesPage>(p =>
            {
                p.Title = title;
                p.Type = type;
                p.SetIntent(BaseShopPage.ShopIntent);  
            });
        }
    }
}
