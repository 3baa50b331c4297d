/*
 * Shows one announcement category (the intent) as a large logo image with its title overlaid, and
 * under it one button for each distinct tag name. LoadPageAsync fetches the category's tags
 * through FetchTags, using the mobile or regular endpoint depending on the static UseMobileTags.
 * It links each tag to this category and caches it, or, when offline, takes the cached tags linked
 * to the category. It then groups tags by name into CombinedTag entries and stores them in the
 * shared IRuntimeSettingsService. OnPageLoaded reads them back from that service to build the
 * buttons. A button marks its group as current and opens AnnouncementsPage for the same category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brasalia.Core.Api;
using Member.Base.Api.Controllers.Media;
using Member.Base.Api.Controllers.Tags;
using Member.Base.Api.Models.AnnouncementCategories.Index;
using Member.Base.Api.Models.Serialize.AnnouncementCategory;
using Index = Member.Base.Api.Models.Serialize.AnnouncementCategory.Index;
using Member.Base.Api.Models.Tags.Index;
using static Member.Base.Api.Tags;
using Member.Base.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Request = Member.Base.Api.Models.Tags.Index.Request;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using App.Platform.Services;
using App.Platform.Utils;
using App.Platform.Ioc;
using App.Platform.Services.DatabaseService;
using App.Platform.Commands.Navigation;
using App.Platform.Forms.Helpers;
using Brasalia.Core;
using App.Platform.Forms.Controls;
using App.Platform.Forms;

namespace Member.Base.Pages.Announcement
{
    [Provides(typeof(AnnouncementCategoryPage))]
    public class AnnouncementCategoryPage : AsyncContentPageWithIntent<Index>
    {
        public StackLayout TagsLayout { get; set; }
        public RelativeLayout LogoLayout { get; set; }
        public CachedImage LogoImage { get; set; }
        public Member.Base.Views.EscapeTitleLabel TitleLabel { get; set; }
        public Image CornerImage { get; set; }
        public View Footer { get; set; }
        /// <summary>
        /// Static, so the choice applies to every instance of the page; FetchTags reads it on each
        /// load.
        /// </summary>
        public static bool UseMobileTags { get; set; } = false;

        protected List<Api.Models.Serialize.Tag.Index> Tags { get; set; }

        protected override void OnIntentSet()
        {
            // This relies on LogoImage already having been created by SetupControls. The logo
            // source is set only for a non-empty URL, and a non-empty but malformed URL makes the
            // Uri constructor throw.
            Title = Localization.AnnouncementCategoryPage.Title;

            if (!string.IsNullOrEmpty(Intent.LogoUrl))
                LogoImage.Source = ImageSource.FromUri(new Uri(Intent.LogoUrl));
        }

        protected override async Task LoadPageAsync()
        {
            var repo = Resolver.Resolve<IRepository>();
            var request = new Request
            {
                UnifiedFilters = new Request.UnifiedFiltersHash
                {
                    AnnouncementCategoryId = Intent.Id
                },
                UnifiedSorting = new Request.UnifiedSortingHash
                {
                    Name = true
                }
            };
            // Tags come back sorted by name, and the grouping below keeps the order in which names
            // first appear, so the buttons appear in name order.
            var response = await this.FetchTags(request);

            if (response.StatusCode == StatusCode.Completed)
            {
                Tags = response.Tags;
                // Each fetched tag's category list is replaced with a one-element list holding
                // this category, so the offline query below can find it by category id after it
                // has been saved.
                Tags.ForEach(x => x.AnnouncementCategories = new List<Index>() { Intent });

                repo.SaveAll(Tags);
            }
            else if (Resolver.Resolve<IConfiguration>().AllowOfflineMode)
            {
                // Every cached tag is loaded and then narrowed in memory to those linked to this
                // category's id.
                var allTags = repo.GetAll<Api.Models.Serialize.Tag.Index>();

                Tags = allTags.Where(x => x.AnnouncementCategories.Exists(ac => ac.Id == Intent.Id)).ToList();
            }

            // Grouping example: tags [A#1, B#2, A#7] produce two entries, A with All [A#1, A#7]
            // and B with All [B#2]. Name and image URL come from the first tag seen with that
            // name.
            var combinedTags = new List<CombinedTag>();

            foreach (var tag in Tags)
            {
                // Lookup is a linear scan, so grouping costs grows with the square of the number
                // of tags.
                var entry = combinedTags.Find(x => x.Name == tag.Name);
                if (entry == null)
                {
                    entry = new CombinedTag
                    {
                        Name = tag.Name,
                        TagImageUrl = tag.TagImageUrl,
                        All = new List<Api.Models.Serialize.Tag.Index>()
                    };

                    combinedTags.Add(entry);
                }

                entry.All.Add(tag);
            }

            // The groups are kept in the shared runtime settings service rather than on this page;
            // OnPageLoaded and the tag buttons work from that shared copy.
            Resolver.Resolve<IRuntimeSettingsService>().Tags.SetTags(combinedTags);
        }

        protected virtual async Task<Api.Models.Tags.Index.Response> FetchTags(Api.Models.Tags.Index.Request request)
        {
            if (AnnouncementCategoryPage.UseMobileTags)
                return await new TagsController().IndexMobileAsync(request);
            else
                return await new TagsController().IndexAsync(request);
        }

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();

            // Clearing first keeps a reload from adding a second set of buttons.
            TagsLayout.Children.Clear();

            foreach (var combinedTag in Resolver.Resolve<IRuntimeSettingsService>().Tags.All)
            {
                var button = new Button
                {
                    StyleClass = new[] { "ButtonTag" },
                    Text = combinedTag.Name,
                    Command = new Xamarin.Forms.Command(() =>
                    {
                        // Each lambda captures its own loop variable, so every button records its
                        // own group as current before navigating, passing this page's category
                        // intent.
                        Resolver.Resolve<IRuntimeSettingsService>().Tags.Current = combinedTag;

                        new NavigationCommand<Index, AnnouncementsPage>(
                            Navigation,
                            forward: true).Execute(Intent);
                    })
                };

                TagsLayout.Children.Add(button);
            }

            TitleLabel.Text = Intent.Title;
        }

        protected override void SetupControls()
        {
            base.SetupControls();

            TagsLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.End,
                Padding = new Thickness(15)
            };

            // Device height converted to device-independent units, e.g. 2400 pixels at density 3
            // gives 800.
            var displayInfo = DeviceDisplay.MainDisplayInfo;
            var deviceHeight = displayInfo.Height / displayInfo.Density;
            var lastSaneHeight = 0.0;

            // This caps the logo area so the tags and footer still fit on screen. A parent height
            // is accepted only when it is below the device height minus the tags layout, the
            // footer and a 50-unit margin; otherwise the last accepted value is returned, starting
            // at 0. Example: device 800, tags 200, footer 50 gives a limit of 500, so h = 450 is
            // accepted and returned, and a later h = 600 still returns 450. Both constraints below
            // share lastSaneHeight.
            Func<double, double> sanitazeHeight = h =>
            {
                var footerHeight = Footer?.Height ?? 0;

                if (h < deviceHeight - TagsLayout.Height - footerHeight - 50.0)
                    lastSaneHeight = h;

                return lastSaneHeight;
            };

            LogoLayout = new RelativeLayout();
            LogoImage = new CachedImage
            {
                ClassId = "Background",
                Aspect = Aspect.AspectFill
            };
            // The logo is inset 15 on each side: width is parent minus 30, and its height follows
            // the capped height minus 30.
            LogoLayout.Children.Add(
                LogoImage,
                xConstraint: Constraint.Constant(15),
                yConstraint: Constraint.Constant(15),
                widthConstraint: Constraint.RelativeToParent(p => p.Width - 30),
                heightConstraint: Constraint.RelativeToParent(p => sanitazeHeight(p.Height) - 30));

            TitleLabel = new Member.Base.Views.EscapeTitleLabel();
            // The title is 170 tall and starts at capped height minus 200, so it ends 15 above the
            // logo's bottom edge. With a capped height of 450, the logo spans 15 to 435 and the
            // title spans 250 to 420.
            LogoLayout.Children.Add(
                TitleLabel,
                xConstraint: Constraint.Constant(30),
                yConstraint: Constraint.RelativeToParent(p => sanitazeHeight(p.Height) - 200),
                widthConstraint: Constraint.RelativeToParent(p => p.Width - 60),
                heightConstraint: Constraint.Constant(170));

            CornerImage = new Image()
            {
                StyleClass = new[] { "ImageCornerImage" },
                ClassId = "CornerImage"
            };
            // A 50 by 50 corner image placed at parent width minus 65, so its right edge lines up
            // with the logo's 15-unit inset.
            LogoLayout.Children.Add(
                CornerImage,
                xConstraint: Constraint.RelativeToParent(p => p.Width - 50 - 15),
                yConstraint: Constraint.Constant(15),
                widthConstraint: Constraint.Constant(50),
                heightConstraint: Constraint.Constant(50));
        }

        protected override void SetupLoadingLayout()
        {
            // The footer is also shown while loading; the cast expects DefaultLoadingLayout to
            // have left a StackLayout in Content.
            DefaultLoadingLayout();

            if (Resolver.IsRegistered<IEscapeAnnouncementCategoryPageFooter>())
                (Content as StackLayout).Children.Add(Resolver.Resolve<IEscapeAnnouncementCategoryPageFooter>() as View);
        }

        protected override void SetupLoadedLayout()
        {
            var stack = new StackLayout { Spacing = 0 }; 
            // The logo is wrapped in a FillAndExpand stack so it takes the vertical space left
            // over above the tag buttons.
            stack.Children.Add(new StackLayout()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    LogoLayout
                }
            });
            stack.Children.Add(TagsLayout);

            if (Resolver.IsRegistered<IEscapeAnnouncementCategoryPageFooter>())
            {
                // Storing the footer here lets sanitazeHeight subtract its height when sizing the
                // logo.
                Footer = Resolver.Resolve<IEscapeAnnouncementCategoryPageFooter>() as View;
                stack.Children.Add(Footer);
            }

            Content = stack;
        }
    }
}
