/*
 * Declares a single callback that receives a selected item as an untyped object.
 */
namespace Member.Base.Pages.Shop
{
    public interface IGridListPage
    {
        void OnItemSelected(object item);
    }
}
