using System.Threading.Tasks;
using App.Platform.Ioc;
using Member.Base.Api.Controllers.Shop.Products;
using Member.Base.Api.Models.ContentProviderCategories.Index;
using Member.Base.Cells;

namespace Member.Base.Pages.Shop
{
    /// <summary>
    /// The shop's categories of one product type, in the club's order. The intent is the shared
    /// basket; the caller sets the title and the type before the intent.
    /// </summary>
    [Provides(typeof(ShopCategoriesPage))]
    public class ShopCategoriesPage : AsyncBaseListViewPageWithIntent<ShopIntent, ArrowCell>
    {
        public Request.UnifiedFiltersHash.TypeEnum Type { get; set; }

        protected override void SetupControls()
        {
            // The cells show only the category's name.
            ListCellBindings = new[] { "Name" };

            base.SetupControls();
        }

        protected override async Task LoadPageAsync()
        {
            var response = await new ContentProviderCategoriesController().IndexAsync(new Request
            {
                UnifiedFilters = new Request.UnifiedFiltersHash
                {
                    Type = Type,
                    Disabled = false
                },
                UnifiedSorting = new Request.UnifiedSortingHash
                {
                    Priority = true
                }
            });

            ItemsSource = response.Data;
        }
    }
}
