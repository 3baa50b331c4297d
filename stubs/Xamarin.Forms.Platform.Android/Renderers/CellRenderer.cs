// Stands in for Xamarin.Forms.Platform.Android's cell renderers: the native row of a list cell.
using Android.Content;
using Android.Views;
using Android.Widget;
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android
{
    public class CellRenderer : IRegisterable
    {
        public AView GetCell(Cell item, AView convertView, ViewGroup parent, Context context)
            => GetCellCore(item, convertView, parent, context);

        protected virtual AView GetCellCore(Cell item, AView convertView, ViewGroup parent, Context context)
            => new LinearLayout(context);
    }

    public class TextCellRenderer : CellRenderer
    {
        /// <summary>
        /// A row with the cell's text and detail.
        /// </summary>
        protected override AView GetCellCore(Cell item, AView convertView, ViewGroup parent, Context context)
        {
            var cell = (TextCell)item;
            var row = new LinearLayout(context);
            row.AddView(new TextView(context) { Text = cell.Text ?? "" });
            row.AddView(new TextView(context) { Text = cell.Detail ?? "" });
            return row;
        }
    }
}
