/*
 * Lists the user's outgoing money transactions from the past year, in groups headed by date and
 * payee. LoadPageAsync sends the request built by PrepareRequest and reports a failed page on any
 * status other than Completed. Otherwise it sorts the results newest first and groups them for the
 * grouped list view.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Member.Base.Api.Controllers;
using Member.Base.Api.Models.Transactions.Money;
using Member.Base.Cells;
using Member.Base.Headers;
using App.Platform.Ioc;
using App.Platform.Forms.Pages;
using Brasalia.Core.Api;
using Xamarin.Forms;
using GroupingCollections = Member.Base.Headers.GroupingCollections;

namespace Member.Base.Pages.Settings
{
    [Provides(typeof(TransactionsHistoryPage))]
    public class TransactionsHistoryPage : AsyncBaseListViewPageWithIntent<EmptyIntent, TransactionCell>
    {
        protected override void SetupControls()
        {
            base.SetupControls();
            // The group header height matches the TextHeader height set in the template below.
            ListView.GroupHeaderHeight = 25;
            ListView.HasUnevenRows = true;
            ListView.IsGroupingEnabled = true;
            ListView.GroupHeaderTemplate = new DataTemplate(() => new TextHeader { Height = 25 });
            Title = Localization.TransactionsHistoryPage.Title;
        }

        protected override async Task LoadPageAsync()
        {
            var req = PrepareRequest();
            var res = await new TransactionsController().MoneyAsync(req);

            if (res.StatusCode != StatusCode.Completed)
            {
                OnPageFailed();
                return;
            }

            // GroupBy keeps groups in the order they first appear, so groups run newest first. The
            // key, e.g. "05/03/24 Corner Shop", joins the date in Localization.Culture with the
            // payee, so one payee on one day forms one group. Every item needs a PaidAt value.
            ItemsSource = res.Data
                .OrderByDescending(x => x.PaidAt)
                .GroupBy(x => $"{x.PaidAt.Value.ToString("dd/MM/yy", Localization.Culture)} {x.Payee}")
                .Select(grouping => new GroupingCollections.StringGrouping<Api.Models.Serialize.PaymentTransaction.Money>(grouping.Key, grouping));
        }
        
        protected virtual Request PrepareRequest()
        {
            var req = new Request
            {
                Limit = new Request.LimitHash
                {
                    Start = 0,
                    Count = 100,
                },
                UnifiedFilters = new Request.UnifiedFiltersHash
                {
                    Since = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day).AddYears(-1),
                    Till = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day),
                    Income = false,
                },
            };

            return req;
        }
    }
}
