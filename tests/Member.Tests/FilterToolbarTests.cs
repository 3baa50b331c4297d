using System;
using System.Collections.Generic;
using System.Linq;
using App.Platform.Forms.Controls;
using Member.Base.Popups;
using Member.Base.Views.BottomToolbars;
using Member.Base.Views.Filter;
using Xamarin.Forms;
using Xunit;
using ActivityCategory = Member.Base.Api.Models.Serialize.ActivityCategory.Index;
using Request = Member.Base.Api.Models.Occurrences.Index.Request;

namespace Member.Tests
{
    /// <summary>
    /// The filter toolbar's popup: a choice made in it goes into the request's filters through the
    /// entry's update action, and counts as an applied filter until cleared.
    /// </summary>
    [Collection("App")]
    public class FilterToolbarTests
    {
        private class Toolbar : FilterBottomToolbar
        {
            public List<Func<RollerEntryItem>> Creators => EntryCreators;

            public RollerEntryItem[] Defaults() => EntryCreators.Select(c => c()).OrderBy(i => i.SortPosition).ToArray();
        }

        [Fact]
        public void AChosenCategoryGoesIntoTheRequestAndCountsAsOneFilterUntilCleared()
        {
            ViewSupport.Start(new DateTime(2026, 3, 4, 10, 0, 0));
            var yoga = new ActivityCategory { Id = 3, Name = "Yoga" };
            var spin = new ActivityCategory { Id = 7, Name = "Spin" };
            var filters = new Request.UnifiedFiltersHash();
            var changes = 0;

            var toolbar = new Toolbar { ChangedCallback = () => changes++ };
            toolbar.WithActivityCategories(() => new RollerEntryItem<ActivityCategory>
            {
                SetItemsSource = new List<ActivityCategory> { yoga, spin },
                SetNameSelector = c => c?.Name,
                SetUpadateAction = chosen => filters.ActivityCategoryId = chosen.FirstOrDefault()?.Id
            });
            toolbar.Build();

            var popup = new FilterClassesPopup();
            popup.SetupLayout(toolbar.ChangedCallback, toolbar.Defaults());
            popup.Update(toolbar.Creators);
            Assert.Equal(0, popup.AppliedFilters);

            var header = popup.Find<FilterItemView>(v => true);
            header.Tap();
            popup.Find<ExtendedLabel>(l => l.Text == "Spin").Tap();
            popup.Update(12);

            Assert.Equal(7, filters.ActivityCategoryId);
            Assert.Equal(1, changes);
            Assert.Equal(1, popup.AppliedFilters);
            Assert.Contains(header.Descendants().OfType<Label>(), l => l.Text == "Spin" && l.IsVisible);
            Assert.Equal("SHOW 12 CLASSES", popup.Find<Button>(b => b.Text.StartsWith("SHOW")).Text);

            var clear = popup.Find<Button>(b => b.Text == "CLEAR ALL");
            Assert.True(clear.IsVisible);
            clear.Tap();
            popup.Update();

            Assert.Null(filters.ActivityCategoryId);
            Assert.Equal(0, popup.AppliedFilters);
            Assert.Equal("SHOW ALL CLASSES", popup.Find<Button>(b => b.Text.StartsWith("SHOW")).Text);
        }
    }
}
