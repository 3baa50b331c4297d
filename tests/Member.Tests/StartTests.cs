/*
 * Launches the app through RunningApp as a fresh start and checks the first screens. After signing
 * in, it asks the static Resolver for a list of base page and cell types and compares the concrete
 * types returned.
 */
using System;
using System.Linq;
using App.Platform.Ioc;
using Member.Base.Cells;
using Member.Base.Pages;
using Member.Base.Pages.Announcement;
using Member.Base.Pages.Home;
using Member.Base.Pages.Menu;
using Member.Base.Pages.Schedule;
using Member.Base.Pages.ServicePackage;
using Member.Base.Pages.Services;
using Member.Base.Pages.Settings;
using Member.Base.Pages.Shop;
using Member.Base.Pages.Stopwatch;
using Member.Base.Pages.Trainers;
using Member.Base.Pages.Workouts;
using Xunit;

namespace Member.Tests
{
    /// <summary>
    /// The app starts the way Android starts it and its pages come out of its own container.
    /// </summary>
    [Collection("App")]
    public class StartTests
    {
        [Fact]
        public void StartShowsGettingStartedThenLogin()
        {
            using (var app = new RunningApp())
            {
                app.WaitFor("<Get started>");

                // Tapping the start button must open the login page with an empty email entry.
                var screen = app.Run("tap Get started");

                Assert.Contains("== LoginPage ==", screen);
                Assert.Contains("[LoginEntryId: ]", screen);
            }
        }

        [Fact]
        public void PagesOfTheOverridesRootAndMenuComeFromTheContainer()
        {
            using (var app = new RunningApp())
            {
                app.Run("tap Get started");
                app.Run("type LoginEntryId anna@garlezo.test");
                app.Run("type PassEntryId anna-pass-1");
                app.Run("tap Log in");
                app.WaitFor("Welcome");

                // Where Given differs from Asked, the app's container is expected to hand out a
                // derived type in place of the base one; where both match, the base type itself is
                // returned.
                var expected = new (Type Asked, Type Given)[]
                {
                    (typeof(MenuPage), typeof(Member.Garlezo.Pages.Menu.ExpandableMenuPage)),
                    (typeof(HomePage), typeof(ProgressiveHomePage)),
                    (typeof(AnnouncementCell), typeof(EscapeAnnouncementCell)),
                    (typeof(Member.Base.Pages.Auth.JoinPage), typeof(Member.Garlezo.Pages.Auth.JoinPage)),
                    (typeof(OccurrencePage), typeof(ProgressiveOccurrencePage)),
                    (typeof(ServicePage), typeof(ProgressiveServicePage)),
                    (typeof(ServicePackagePage), typeof(ProgressiveServicePackagePage)),
                    (typeof(TrainerPage), typeof(ProgressiveTrainerPage)),
                    (typeof(BookingTrainerPage), typeof(ProgressiveBookingTrainerPage)),
                    (typeof(ClientServicePackagePage), typeof(ProgressiveClientServicePackagePage)),
                    (typeof(ClubSchedulePage), typeof(ClubSchedulePage)),
                    (typeof(MySchedulePage), typeof(MySchedulePage)),
                    (typeof(ServicesPage), typeof(ServicesPage)),
                    (typeof(TrainersPage), typeof(TrainersPage)),
                    (typeof(ServicePackagesPage), typeof(ServicePackagesPage)),
                    (typeof(ClientServicePackagesPage), typeof(ClientServicePackagesPage)),
                    (typeof(AnnouncementCategoriesPage), typeof(AnnouncementCategoriesPage)),
                    (typeof(WorkoutCategoriesPage), typeof(WorkoutCategoriesPage)),
                    (typeof(SettingsPage), typeof(SettingsPage)),
                    (typeof(StopwatchPage), typeof(StopwatchPage)),
                    (typeof(ShopCategoriesPage), typeof(ShopCategoriesPage)),
                };

                // Resolution runs on the app's loop because the pages are Forms elements; ToList
                // forces every resolution inside that call.
                var given = app.Device.Loop.Invoke(() => expected.Select(e => Resolver.Resolve(e.Asked).GetType()).ToList());

                // The comparison is ordered, so the resolved types must line up with the pairs
                // above.
                Assert.Equal(expected.Select(e => e.Given), given);
            }
        }
    }
}
